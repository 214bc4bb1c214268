using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using GarneTec.Server;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarneTec.Tests
{
    /// <summary>
    /// Starts the server stand-in on a free loopback port and points the app's settings
    /// (GARNETEC_API_URL, GARNETEC_GEOCODE_URL, GARNETEC_SETTINGS) at it and at a settings file of this run;
    /// a second one serves 250 offenders "Crowd Person N" (ID "XN") north of the place "Crowd Town", nearest first.
    /// </summary>
    public sealed class ServerFixture : IAsyncLifetime
    {
        private WebApplication _crowd;

        public WebApplication Server { get; private set; }

        public string Url { get; private set; }

        public string CrowdUrl { get; private set; }

        public string SettingsFile { get; } = Path.Combine(Path.GetTempPath(), "garnetec-" + Guid.NewGuid().ToString("N") + ".json");

        public async Task InitializeAsync()
        {
            Server = await ServerHost.StartAsync("http://127.0.0.1:0");
            Url = Server.Urls.First();
            Environment.SetEnvironmentVariable("GARNETEC_API_URL", Url);
            Environment.SetEnvironmentVariable("GARNETEC_GEOCODE_URL", Url);
            Environment.SetEnvironmentVariable("GARNETEC_SETTINGS", SettingsFile);
            var file = Path.GetTempFileName();
            var offenders = Enumerable.Range(0, 250).Select(i => new { offenderID = "X" + i, name = "Crowd Person " + i, latitude = (30 + i * 0.0001).ToString(CultureInfo.InvariantCulture), longitude = "-97" });
            File.WriteAllText(file, JsonSerializer.Serialize(new { offenders, users = new object[0], places = new[] { new { name = "Crowd Town", lat = 30, lng = -97 } } }));
            _crowd = await ServerHost.StartAsync("http://127.0.0.1:0", file);
            CrowdUrl = _crowd.Urls.First();
            File.Delete(file);
        }

        public async Task DisposeAsync()
        {
            await Server.DisposeAsync();
            await _crowd.DisposeAsync();
            File.Delete(SettingsFile);
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
