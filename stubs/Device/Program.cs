// Stands in for an Android phone's screen and touch: one typed command a line, the top page printed after each.
using System;
using System.Linq;

namespace GarneTec.Device
{
    public static class Program
    {
        /// <summary>--fresh starts from a fresh install (no settings). The app exits on quit or back at its root.</summary>
        public static void Main(string[] args)
        {
            var phone = new Phone();
            Console.WriteLine(phone.Launch(args.Contains("--fresh")));
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }

                Console.WriteLine(phone.Run(line));
            }
        }
    }
}
