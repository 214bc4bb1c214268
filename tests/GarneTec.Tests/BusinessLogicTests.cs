/*
 * Exercises UserManager and DataManager against the server at the fixture's Url: searches by name,
 * proximity, geocoded location and monitoring area, then login, logout and stored settings. Tests
 * that need another server set the process-wide GARNETEC_API_URL, build their own ApiService and
 * restore the fixture's Url in finally. That variable and the static AppSettings are shared, so
 * the tests rely on the "Server" collection, whose tests xUnit runs one at a time.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GarneTec.BL;
using GarneTec.BL.Managers;
using GarneTec.Services;
using GarneTec.Services.DTOs;
using Plugin.Settings;
using Xunit;

namespace GarneTec.Tests
{
    /// <summary>
    /// The managers wired as App.Init wires them: one ApiService serving both.
    /// </summary>
    [Collection("Server")]
    public class BusinessLogicTests
    {
        private readonly ServerFixture _fixture;
        private readonly UserManager _users;
        private readonly DataManager _data;

        /// <summary>
        /// xUnit builds this class anew for every test, so the managers never carry state between
        /// tests; only the fixture is shared across the collection.
        /// </summary>
        public BusinessLogicTests(ServerFixture fixture)
        {
            _fixture = fixture;
            var api = new ApiService();
            _users = new UserManager(api);
            _data = new DataManager(api);
        }

        /// <summary>
        /// Checks what proximity searches promise: some results, each within the 25-mile radius,
        /// and a list equal to itself sorted by distance, which holds only if the server returned
        /// the nearest first.
        /// </summary>
        private static void AssertNearestFirst(NearbyOffender[] offenders)
        {
            Assert.NotEmpty(offenders);
            Assert.All(offenders, o => Assert.InRange(o.Distance, 0, 25));
            Assert.Equal(offenders.OrderBy(o => o.Distance), offenders);
        }

        #region Search by name

        [Fact]
        public async Task SearchByNameFindsEveryWordAnyCase()
        {
            // Words need not be adjacent or in the same case: "John T. Miller" matches because
            // both words occur in it.
            var (ok, _, offenders) = await _data.GetOffendersByNameAsync("JOHN miller");

            Assert.True(ok);
            Assert.Equal(new[] { "John Miller", "John T. Miller" }, offenders.Select(o => o.Name));
        }

        [Fact]
        public async Task SearchByNameWithoutMatchIsAnEmptySuccess()
        {
            // No match is still a success, with an empty list rather than null.
            var (ok, _, offenders) = await _data.GetOffendersByNameAsync("Nobody Here");

            Assert.True(ok);
            Assert.Empty(offenders);
        }

        [Fact]
        public async Task SearchByNameWithServerDownFails()
        {
            // Port 0 makes the system pick a free port; stopping the listener at once leaves
            // nothing listening there, so the request is expected to fail to connect.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("GARNETEC_API_URL", closedUrl);
            try
            {
                var (ok, error, offenders) = await new DataManager(new ApiService()).GetOffendersByNameAsync("John Miller");

                Assert.False(ok);
                Assert.Equal("Something wrong", error);
                Assert.Null(offenders);
            }
            finally
            {
                // Restored in finally so that a failed assertion cannot leave later tests pointed
                // at the closed port.
                Environment.SetEnvironmentVariable("GARNETEC_API_URL", _fixture.Url);
            }
        }

        #endregion

        #region Search by proximity and location

        [Fact]
        public async Task SearchByProximityListsNearestFirst()
        {
            var (ok, _, offenders) = await _data.GetOffendersByProximityAsync(30.2672, -97.7431);

            Assert.True(ok);
            AssertNearestFirst(offenders.ToArray());
            Assert.All(offenders, o => Assert.Equal("Austin", o.City));
        }

        [Fact]
        public async Task SearchByProximityReturnsAtMost200()
        {
            // Pointed at the fixture's CrowdUrl server, the search must stop at 200 results, the
            // last of which is expected to be X199.
            Environment.SetEnvironmentVariable("GARNETEC_API_URL", _fixture.CrowdUrl);
            try
            {
                var (ok, _, nearby) = await new DataManager(new ApiService()).GetOffendersByProximityAsync(30, -97);

                Assert.True(ok);
                Assert.Equal(200, nearby.Count);
                Assert.Equal("X199", nearby.Last().OffenderID);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GARNETEC_API_URL", _fixture.Url);
            }
        }

        [Fact]
        public async Task SearchByLocationGeocodesTheAddress()
        {
            // The address is geocoded first, and the point found is both searched around and
            // handed back, so the coordinates are checked as well as the order.
            var (ok, _, offenders, lat, lng) = await _data.GetOffendersByLocationAsync("1100 Congress Ave, Austin");

            Assert.True(ok);
            Assert.Equal((30.2747, -97.7404), (lat, lng));
            AssertNearestFirst(offenders.ToArray());
        }

        [Fact]
        public async Task SearchByUnknownLocationFails()
        {
            var (ok, _, offenders, lat, lng) = await _data.GetOffendersByLocationAsync("Atlantis");

            // An address the geocoder cannot find is a failure: no list and a (0, 0) point.
            Assert.False(ok);
            Assert.Null(offenders);
            Assert.Equal((0d, 0d), (lat, lng));
        }

        #endregion

        #region Monitoring areas

        [Fact]
        public async Task MonitoringZonesAreThoseOfTheUser()
        {
            // Logs in first; the zones are then looked up by the user name.
            await _users.LoginAsync("demo", "demo1234");
            var (ok, _, areas) = await _data.GetMonitoringZonesAsync("demo");

            Assert.True(ok);
            Assert.Equal(new[] { "Home", "Work", "School", "Gym", "Parents" }, areas.Select(a => a.Nickname));
        }

        [Fact]
        public async Task OffendersOfAnAreaAreNearIt()
        {
            var (ok, _, offenders) = await _data.GetOffendersByMonitoringAreaAsync("39.7392", "-104.9903");

            Assert.True(ok);
            AssertNearestFirst(offenders.ToArray());
            Assert.All(offenders, o => Assert.Equal("Denver", o.City));
        }

        #endregion

        #region Login and settings

        [Fact]
        public async Task LoginChecksThePassword()
        {
            // ToValueTuple turns the returned Tuple into a value tuple, so both sides of
            // Assert.Equal have the same type and compare item by item.
            Assert.Equal((true, (string)null), (await _users.LoginAsync("demo", "demo1234")).ToValueTuple());
            Assert.Equal((false, "Invalid user name or password."), (await _users.LoginAsync("demo", "wrong")).ToValueTuple());
        }

        [Fact]
        public async Task PublicLoginSucceeds()
        {
            Assert.Equal((true, (string)null), (await _users.LoginPublicAsync()).ToValueTuple());
        }

        [Fact]
        public void LogoutClearsEverySetting()
        {
            // Each value is set away from its default, so every reset done by Logout is visible.
            AppSettings.UserName = "demo";
            AppSettings.IsAuthenticated = true;
            AppSettings.CurrentUserLatitude = 30.2672;
            AppSettings.IsFirstLaunch = false;

            _users.Logout();

            Assert.Equal(string.Empty, AppSettings.UserName);
            Assert.False(AppSettings.IsAuthenticated);
            Assert.Equal(0d, AppSettings.CurrentUserLatitude);
            Assert.True(AppSettings.IsFirstLaunch);
        }

        [Fact]
        public void SettingSurvivesANewInstance()
        {
            // AppSettings writes reach the fixture's settings file; a new FileSettings on that
            // file must read them back under the property names.
            AppSettings.CurrentUserLongitude = -97.7431;
            AppSettings.IsAuthenticated = true;

            var reopened = new FileSettings(_fixture.SettingsFile);

            Assert.Equal(-97.7431, reopened.GetValueOrDefault(nameof(AppSettings.CurrentUserLongitude), 0d));
            Assert.True(reopened.GetValueOrDefault(nameof(AppSettings.IsAuthenticated), false));
        }

        #endregion
    }
}
