using System;
using System.Linq;
using GarneTec.Device;
using Xunit;

namespace GarneTec.Tests
{
    /// <summary>
    /// One phone per test, driven by typed commands against the fixture's server (or another one).
    /// </summary>
    [Collection("Server")]
    public abstract class DeviceTest : IDisposable
    {
        protected readonly ServerFixture Fixture;
        private readonly Phone _phone = new Phone { Quiet = TimeSpan.FromMilliseconds(40) };

        protected DeviceTest(ServerFixture fixture)
        {
            Fixture = fixture;
        }

        protected string Screen => _phone.Screen;

        public void Dispose()
        {
            UseServer(Fixture.Url);
        }

        private static void UseServer(string url)
        {
            Environment.SetEnvironmentVariable("GARNETEC_API_URL", url);
            Environment.SetEnvironmentVariable("GARNETEC_GEOCODE_URL", url);
        }

        /// <summary>Starts the app on a fresh install (or not), talking to the given server.</summary>
        protected string Launch(bool fresh = true, string url = null)
        {
            UseServer(url ?? Fixture.Url);
            _phone.Launch(fresh);
            return Screen;
        }

        /// <summary>Runs the commands; returns the device lines they printed, one a line.</summary>
        protected string Do(params string[] commands)
        {
            return string.Join("\n", commands.SelectMany(c =>
            {
                _phone.Run(c);
                return _phone.Output;
            }));
        }

        /// <summary>Fills in and sends the login page.</summary>
        protected string SignIn(string password = "demo1234")
        {
            return Do("type Your username = demo", "type Your password = " + password, "tap Login");
        }

        /// <summary>Signs in from the main menu, through the monitoring areas tile; ends on the menu.</summary>
        protected void SignInFromMenu()
        {
            Do("tap MY MONITORING AREAS");
            SignIn();
        }

        protected static void AssertTitle(string title, string screen)
        {
            Assert.StartsWith("== " + title + " ==", screen);
        }

        /// <summary>The screen's lines without indentation, each closed by "|".</summary>
        protected static string Flat(string screen)
        {
            return "|" + string.Concat(screen.Split('\n').Select(l => l.Trim() + "|"));
        }
    }
}
