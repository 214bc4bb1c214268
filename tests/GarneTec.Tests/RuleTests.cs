/*
 * Checks the rules behind the jobs. Two tests use the crowd server for result caps and short-name
 * rejection, and others cover unknown placeholders for blank detail fields, login field checks,
 * the return to the screen that needed login, and the need for a position before showing one
 * offender's location. The pin converter test runs without the device, calling both converters on
 * three made-up offenders and checking pin order, icons, labels and positions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarneTec.Converters;
using GarneTec.Models;
using GarneTec.Services.DTOs;
using Xamarin.Forms.Maps;
using Xunit;

namespace GarneTec.Tests
{
    /// <summary>
    /// The rules the jobs rest on, each group driven where the user meets it.
    /// </summary>
    public class RuleTests : DeviceTest
    {
        public RuleTests(ServerFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void NameSearchNeedsTwoWordsAndShowsTheFirst200()
        {
            // The crowd server's data goes past the 200-row cap, as the alerts below show.
            Launch(url: Fixture.CrowdUrl);
            Do("tap BY NAME", "type Enter Name = Crowd Person");
            // Of 250 matches only 200 rows are listed. Row #200 holds person 199, so the data
            // numbers from 0 and the screen from 1.
            Assert.Contains("ALERT Notification | Showing the first 200 of 250 offenders found.", Do("tap search"));
            Assert.Contains("|#200|", Flat(Screen));
            Assert.Contains("|Crowd Person 199|", Flat(Screen));
            Assert.DoesNotContain("#201", Screen);

            Do("type Enter Name = Crowd");
            // A single word is turned away silently: only the button event fires and no rows
            // appear.
            Assert.Equal("EVENT Search_By_Name_List_Search_Button", Do("tap search"));
            Assert.DoesNotContain("#1", Screen);
        }

        [Fact]
        public void LocationSearchAtTheServersCapSaysMoreThan200()
        {
            Launch(url: Fixture.CrowdUrl);
            Do("tap BY LOCATION", "type Enter Location = Crowd Town");
            // The location alert gives no total, only that the cap was reached.
            Assert.Contains("ALERT Notification | More than 200 offenders found.", Do("tap search"));
        }

        [Fact]
        public void DetailsShowUnknownForBlanksAndTheCharge()
        {
            Launch();
            SignInFromMenu();
            Do("tap BY NAME", "type Enter Name = Robert Hayes", "tap search", "tap View Details");
            Assert.Contains("|Charge: Possession of child pornography|", Flat(Screen));
            // Blank physical fields show unknown rather than empty values.
            Assert.Contains("|Build:|unknown|Hair:|unknown|Skin:|unknown|Eye:|unknown|", Flat(Screen));

            // The second offender is reached through the near-me map, so the same rule is checked
            // there for age, height and weight.
            Do("tap Done", "tap home_icon", "geo 45.5152 -122.6784", "tap NEAR ME NOW", "js openOffenderDetails OR100385");
            Assert.Contains("|Kevin Brandt|Charge: Possession of child pornography|", Flat(Screen));
            Assert.Contains("|Age:|unknown|Gender:|Male|Race:|White|Height:|unknown|Weight:|unknown|", Flat(Screen));
        }

        [Fact]
        public void PinConvertersPutTheSelectedOffenderLastAndTheOthersDefault()
        {
            var offenders = new[] { "A", "B", "C" }.Select((id, i) => new NearbyOffender { OffenderID = id, Name = "N" + id, Latitude = 30 + i, Longitude = -97 }).ToList();

            var source = new ObservableCollection<NearbyOffender>(offenders);
            // Convert is called directly with null target type, parameter and culture.
            var single = (List<CustomPin>)new SingleOffenderToCustomPinConverter().Convert(source, null, null, null);
            // The first offender is the selected one. It moves to the end with the offender icon,
            // while B and C keep their order with the default icon.
            Assert.Equal(new[] { "B default", "C default", "A offender_pin" }, single.Select(p => p.OffenderId + " " + p.PinIcon));
            // The reordering must leave the source collection as it was: it still reads A, B, C.
            Assert.Equal(offenders, source);
            // A's position of 30, -97 moves with it to the last pin.
            Assert.Equal(new Position(30, -97), single.Last().Position);

            var all = (List<CustomPin>)new OffenderToCustomPinConverter().Convert(new ObservableCollection<NearbyOffender>(offenders), null, null, null);
            // The all-offender converter keeps input order, labels each pin with Name, gives
            // latitude 30 plus the index and uses the offender icon for every pin.
            Assert.Equal(new[] { "A NA 30 offender_pin", "B NB 31 offender_pin", "C NC 32 offender_pin" }, all.Select(p => $"{p.OffenderId} {p.Label} {p.Position.Latitude} {p.PinIcon}"));
            // Every pin gets an empty Address.
            Assert.All(all, p => Assert.Equal("", p.Address));
        }

        [Fact]
        public void LoginChecksTheFieldsThenGoesOnToWhatAskedForIt()
        {
            Launch();
            Do("tap BY NAME", "type Enter Name = John Miller", "tap search", "tap View Details 2");
            // With both fields empty, only the warning shows and no login error follows.
            var empty = Do("tap Login");
            Assert.Contains("ALERT Warning | Please enter your username and password.", empty);
            Assert.DoesNotContain("ALERT Error", empty);
            Do("type Your username = demo");
            // A username alone still fails the field check.
            Assert.Contains("ALERT Warning | Please enter your username and password.", Do("tap Login"));
            // SignIn with wrong passes the field check but gets the error alert and stays on
            // Login.
            Assert.Contains("ALERT Error | Invalid user name or password.", SignIn("wrong"));
            AssertTitle("Login", Screen);

            SignIn();
            // A successful login goes on to the details the row action asked for. Done then
            // returns past Login to the name search.
            AssertTitle("Offender details", Screen);
            Assert.Contains("|John T. Miller|", Flat(Screen));
            Do("tap Done");
            AssertTitle("Search by Offender Name", Screen);

            // The same check, after logging out, for View Location.
            Do("tap home_icon", "tap Logout", "tap BY LOCATION", "type Enter Location = Denver", "tap search", "tap LIST", "tap View Location 2");
            SignIn();
            AssertTitle("Offender location", Screen);
            Do("back");
            // Back from the location skips Login and returns to the search.
            AssertTitle("Search by Location", Screen);
        }

        [Fact]
        public void ViewLocationByNameNeedsAPosition()
        {
            Launch();
            SignInFromMenu();
            Do("tap BY NAME", "type Enter Name = Travis Cole", "tap search");
            // A name match with no position cannot be shown on a map: an alert appears and the
            // page stays on the search.
            Assert.Contains("ALERT Notification | Address not found. Insufficient data.", Do("tap View Location"));
            AssertTitle("Search by Offender Name", Screen);

            Do("type Enter Name = Steven Garza", "tap search", "tap View Location");
            AssertTitle("Offender location", Screen);
        }
    }
}
