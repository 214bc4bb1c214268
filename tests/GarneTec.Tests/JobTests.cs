/*
 * Walks the app through each user job end to end, launching it and sending text commands (tap,
 * type, geo, js, back) through Do, then checking the reply or what Screen shows next. Replies
 * carry lines that start with EVENT, ALERT, JS or OPEN, and the tests match these to check
 * analytics events, dialogs, map script calls and opened pages. Screens for offender details,
 * single locations and monitoring areas are gated behind Login, so those tests sign in first.
 * AssertWaysOut reuses one open-then-leave cycle for every screen's exits.
 */
using System.Linq;
using Xunit;

namespace GarneTec.Tests
{
    /// <summary>
    /// One test for each job of the design, driven on the phone from the launcher on.
    /// </summary>
    public class JobTests : DeviceTest
    {
        public JobTests(ServerFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void Job01StartShowsTheMenuFirstThenLoginWhenSignedOut()
        {
            // The first launch must show the menu with its version string and all four tiles
            // before any sign-in.
            var menu = Launch();
            AssertTitle("MainMenuPage", menu);
            Assert.Contains("|v1.0 (1)|", Flat(menu));
            Assert.Contains("Welcome!", menu);
            Assert.All(new[] { "NEAR ME NOW", "BY LOCATION", "BY NAME", "MY MONITORING AREAS" }, tile => Assert.Contains(tile, menu));

            // While signed out, a relaunch with false lands on Login. After SignIn the same
            // relaunch reaches the menu and greets the user, so the sign-in must last across
            // launches.
            AssertTitle("Login", Launch(false));
            SignIn();
            var signedIn = Launch(false);
            AssertTitle("MainMenuPage", signedIn);
            Assert.Contains("Hello, demo!", signedIn);
        }

        [Fact]
        public void Job02OffendersNearMe()
        {
            Launch();
            // With no position set, the near-me tile raises an alert instead of a map. The geo
            // command after back supplies one.
            Assert.Contains("ALERT Notification | Unable to get your location.", Do("tap NEAR ME NOW"));

            Do("back", "geo 30.2672 -97.7431");
            // The regex only needs both IDs in the addMarkers call, in this order. It does not
            // require that they are the only markers.
            Assert.Matches(@"JS addMarkers\(.*TX101088.*TX101199", Do("tap NEAR ME NOW"));
            Do("tap LIST");
            Assert.Contains("|Leon Marsh|", Flat(Screen));
            // Rows are numbered, so #11 shows that at least eleven offenders came back.
            Assert.Contains("#11", Screen);

            // A point with no offenders nearby must give the empty-list message on the LIST view.
            Do("back", "geo 10 10", "tap NEAR ME NOW", "tap LIST");
            Assert.Contains("Offenders not found", Screen);
        }

        [Fact]
        public void Job03SearchByLocation()
        {
            Launch();
            Do("tap BY LOCATION");
            // With an empty field, only the button event is logged. Assert.Equal proves nothing
            // else is emitted, such as an alert.
            Assert.Equal("EVENT Search_By_Location_List_Search_Button", Do("tap search"));

            Do("type Enter Location = Atlantis");
            // An address that does not resolve yields the generic failure alert.
            Assert.Contains("ALERT Notification | Something wrong", Do("tap search"));

            Do("type Enter Location = 1100 Congress Ave");
            var found = Do("tap search");
            // The count alert, the marker IDs and the home marker labelled with the typed address
            // all arrive in the same reply.
            Assert.Contains("ALERT Notification | Offenders found: 11", found);
            Assert.Matches(@"JS addMarkers\(.*TX101088.*TX101199", found);
            Assert.Contains(@"JS addHomeMarker(""{\""Label\"":\""1100 Congress Ave\""", found);
            Do("tap LIST");
            Assert.Contains("#11", Screen);
            Assert.Contains("|Leon Marsh|", Flat(Screen));

            Assert.Contains("ALERT Help | Enter an address", Do("tap info"));
        }

        [Fact]
        public void Job04SearchByName()
        {
            Launch();
            Do("tap BY NAME", "type Enter Name = John Miller", "tap search");
            Assert.Contains("|#1|<https://offenders.example.com/photos/TX100200.jpg>|Name:|John Miller|", Flat(Screen));
            Assert.Contains("|#2|<https://offenders.example.com/photos/OR100274.jpg>|Name:|John T. Miller|", Flat(Screen));
            // Exactly two matches: a third row number must not appear.
            Assert.DoesNotContain("#3", Screen);

            Do("type Enter Name = Nobody Here");
            Assert.Contains("ALERT Notification | Offenders not found.", Do("tap search"));
            // Earlier results are cleared, not left on screen, when a later search finds nothing.
            Assert.DoesNotContain("#1", Screen);

            Assert.Contains("ALERT Help | Enter the offender's first and last name", Do("tap info"));
        }

        [Fact]
        public void Job05RowAndMarkerActions()
        {
            Launch();
            // A row action taken while signed out leads to Login instead of the details.
            Do("tap BY LOCATION", "type Enter Location = Denver", "tap search", "tap LIST", "tap View Details");
            AssertTitle("Login", Screen);

            Do("tap home_icon");
            SignInFromMenu();
            // The numeral after the button label picks which row's button is tapped, here the
            // second.
            Do("tap BY LOCATION", "type Enter Location = Denver", "tap search", "tap LIST", "tap View Details 2");
            AssertTitle("Offender details", Screen);
            Assert.Contains("|Ray Kowalski|", Flat(Screen));

            Do("tap Done", "tap View Location 3");
            AssertTitle("Offender location", Screen);

            // The js command calls the map page's script function directly with an offender ID and
            // must open that offender's details.
            Do("back", "tap MAP", "js openOffenderDetails CO101014");
            AssertTitle("Offender details", Screen);
            Assert.Contains("|Harold Vance|", Flat(Screen));
        }

        [Fact]
        public void Job06MonitoringAreas()
        {
            Launch();
            SignInFromMenu();
            Do("tap MY MONITORING AREAS");
            AssertTitle("Monitoring Areas", Screen);
            // Only these four areas appear, in this order, each followed by its icon; Parents must
            // not be listed.
            Assert.Contains("|Home|<area1_icon.png>|Work|<area2_icon.png>|School|<area3_icon.png>|Gym|<area4_icon.png>|", Flat(Screen));
            Assert.DoesNotContain("Parents", Screen);

            // The update button opens an outside page rather than an in-app screen.
            Assert.Contains("OPEN https://offenders.example.com/account/monitoring-areas", Do("tap Update My Monitoring Areas"));

            // Tapping an area titles the map screen with the area's name and loads that area's
            // offenders.
            var area = Do("tap Gym");
            AssertTitle("Gym", Screen);
            Assert.Matches(@"JS addMarkers\(.*CO100348.*CO101458", area);
            Do("tap LIST");
            Assert.Contains("|Luis Ortega|", Flat(Screen));
            Assert.Contains("#12", Screen);
        }

        [Fact]
        public void Job07OffenderDetails()
        {
            Launch();
            SignInFromMenu();
            Do("tap BY NAME", "type Enter Name = John Miller", "tap search", "tap View Details 2");
            AssertTitle("Offender details", Screen);
            // The whole card is matched as one string, so every label, value and section order is
            // checked at once.
            Assert.Contains("|<https://offenders.example.com/photos/OR100274.jpg>|John T. Miller|Charge: Indecency with a child|"
                + "REGISTERED LOCATION|Address:|5154 NE Alberta St|City:|Portland|State:|OR|Zip:|97205|"
                + "PHYSICAL DESCRIPTION|Age:|59|Gender:|Male|Race:|Native American|Height:|5'05\"|Weight:|154 lbs|"
                + "Build:|Slim|Hair:|Black|Skin:|Dark|Eye:|Gray|Create Date:|04/16/2019|", Flat(Screen));

            // Done logs a debug event and returns to the page that opened the details, here the
            // name search.
            Assert.Contains("EVENT Debug_Offender_Details_Done", Do("tap Done"));
            AssertTitle("Search by Offender Name", Screen);
        }

        [Fact]
        public void Job08SingleOffenderLocation()
        {
            Launch();
            SignInFromMenu();
            Do("tap MY MONITORING AREAS", "tap Gym", "tap LIST");
            // Only the JS lines are kept, in reply order, so the single addMarkers call and the
            // last call can each be checked.
            var js = Do("tap View Location 2").Split('\n').Where(l => l.StartsWith("JS ")).ToList();
            AssertTitle("Offender location", Screen);
            // The selected offender leads the addMarkers payload, and at least eleven more
            // OffenderID keys must follow. That makes twelve or more markers in all, matching the
            // #12 row seen for this area.
            Assert.Matches(@"^JS addMarkers\(""\[{\\""OffenderID\\"":\\""CO100681\\""(.*OffenderID){11}", js.Single(l => l.StartsWith("JS addMarkers")));
            Assert.Contains(@"JS setMapCenterPosition({""Latitude"":39.69052,""Longitude"":-104.9955})", js);
            // The single-offender marker must be the last script call.
            Assert.StartsWith(@"JS addSingleOffenderMarker(""{\""OffenderID\"":\""CO100681\""", js.Last());

            Do("js openOffenderDetails CO101014");
            AssertTitle("Offender details", Screen);
            Assert.Contains("|Harold Vance|", Flat(Screen));
        }

        [Fact]
        public void Job09Login()
        {
            Launch();
            Do("tap MY MONITORING AREAS");
            // The login form shows its two field placeholders, the button and the reset link, in
            // this order.
            Assert.Contains("|[Your username: ]|[Your password: ]|(Login)|Forgot password?|", Flat(Screen));
            Assert.Contains("OPEN https://offenders.example.com/account/forgot-password", Do("tap Forgot password?"));

            Do("type Your password = demo1234");
            // The typed password is masked one asterisk per character: eight for demo1234.
            Assert.Contains("[Your password: ********]", Screen);
            // Signing in here lands on the menu, not on Monitoring Areas, the tile that led to
            // Login.
            SignIn();
            AssertTitle("MainMenuPage", Screen);
            Assert.Contains("|Logout|", Flat(Screen));
            Assert.Contains("Hello, demo!", Screen);
        }

        [Fact]
        public void Job10Logout()
        {
            Launch();
            SignInFromMenu();
            // Logout logs its event and returns to the signed-out greeting with no Logout button.
            Assert.Contains("EVENT Main_Menu_Logout", Do("tap Logout"));
            Assert.Contains("Welcome!", Screen);
            Assert.DoesNotContain("Logout", Screen);

            // The signed-out state lasts across a relaunch, and gated tiles lead to Login again.
            Assert.Contains("Welcome!", Launch(false));
            Do("tap MY MONITORING AREAS");
            AssertTitle("Login", Screen);
        }

        [Fact]
        public void Job11BackHomeAndAndroidBack()
        {
            Launch();
            // While signed out, the monitoring tile opens Login, so its exits carry Login event
            // names.
            AssertWaysOut("MainMenuPage", "MY MONITORING AREAS", "Login_Home");
            SignInFromMenu();
            AssertWaysOut("MainMenuPage", "NEAR ME NOW", "Find_Offenders_Near_Me_Home");
            AssertWaysOut("MainMenuPage", "BY LOCATION", "Search_By_Location_Home");
            AssertWaysOut("MainMenuPage", "BY NAME", "Search_By_Name_Home");
            AssertWaysOut("MainMenuPage", "MY MONITORING AREAS", "Monitoring_Area_Home");
            Do("tap MY MONITORING AREAS");
            // Each AssertWaysOut call ends where it started, so the checks can be chained; the
            // area check starts inside Monitoring Areas.
            AssertWaysOut("Monitoring Areas", "Gym", "Offenders_In_This_Area_Home");
        }

        /// <summary>
        /// Opens the tile three times and leaves by a different route each time. The on-screen back
        /// button and system back both log page_Back and return to from. The home icon logs page
        /// alone and always returns to the menu.
        /// </summary>
        private void AssertWaysOut(string from, string tile, string page)
        {
            foreach (var (command, sent, to) in new[] { ("tap bck_button_white", page + "_Back", from), ("back", page + "_Back", from), ("tap home_icon", page, "MainMenuPage") })
            {
                Do("tap " + tile);
                // The reply is split into lines so the event must match a whole line, not a prefix
                // of a longer event name.
                Assert.Contains("EVENT " + sent, Do(command).Split('\n'));
                AssertTitle(to, Screen);
            }
        }

        [Fact]
        public void Job12AnalyticsEventsReachFirebase()
        {
            Launch();
            // Only EVENT lines are kept. The typed address and the list and map toggles each log
            // an event of their own.
            var events = Do("tap BY LOCATION", "type Enter Location = Denver", "tap search", "tap LIST", "tap MAP", "tap info")
                .Split('\n').Where(l => l.StartsWith("EVENT "));
            // Assert.Equal compares in order, so each event must fire once, in this exact
            // sequence, with no extras.
            Assert.Equal(new[]
            {
                "EVENT Main_Menu_Search_By_Location", "EVENT Search_By_Location_List_Text_Field", "EVENT Search_By_Location_List_Search_Button",
                "EVENT Search_By_Location_List", "EVENT Search_By_Location_Map", "EVENT Search_By_Location_List_Help"
            }, events);
        }
    }
}
