// Stands in for the GarneTec REST server and the geocoding service: runs ServerHost until stopped.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace GarneTec.Server
{
    public static class Program
    {
        /// <summary>
        /// Arguments: --urls URL (default http://127.0.0.1:5080), --data FILE (default data.json beside the program).
        /// </summary>
        public static async Task Main(string[] args)
        {
            string Arg(string name, string defaultValue)
            {
                var i = Array.IndexOf(args, name);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : defaultValue;
            }

            var app = await ServerHost.StartAsync(Arg("--urls", "http://127.0.0.1:5080"), Arg("--data", null));
            Console.WriteLine("Listening on " + string.Join(", ", app.Urls));
            await app.WaitForShutdownAsync();
        }
    }
}
