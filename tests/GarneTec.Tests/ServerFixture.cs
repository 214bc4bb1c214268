using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GarneTec.Server;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarneTec.Tests
{
    /// <summary>
    /// Starts the server stand-in on a free loopback port and points the app's settings
    /// (GARNETEC_API_URL, GARNETEC_GEOCODE_URL, GARNETEC_SETTINGS) at it and at a settings file of this run.
    /// </summary>
    public sealed class ServerFixture : IAsyncLifetime
    {
        public WebApplication Server { get; private set; }

        public string Url { get; private set; }

        public string SettingsFile { get; } = Path.Combine(Path.GetTempPath(), "garnetec-" + Guid.NewGuid().ToString("N") + ".json");

        public async Task InitializeAsync()
        {
            Server = await ServerHost.StartAsync("http://127.0.0.1:0");
            Url = Server.Urls.First();
            Environment.SetEnvironmentVariable("GARNETEC_API_URL", Url);
            Environment.SetEnvironmentVariable("GARNETEC_GEOCODE_URL", Url);
            Environment.SetEnvironmentVariable("GARNETEC_SETTINGS", SettingsFile);
        }

        public async Task DisposeAsync()
        {
            await Server.DisposeAsync();
            File.Delete(SettingsFile);
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
