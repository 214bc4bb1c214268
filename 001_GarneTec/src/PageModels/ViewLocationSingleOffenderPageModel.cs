/*
 * Prepares the map page for one offender picked from a list. Init takes a tuple of the picked
 * offender and its list. Plain Offender records, whose coordinates are text, are converted to
 * NearbyOffender. AllOffenders is built with the pick in front, and the map is centred on the
 * pick. Two commands open the details page modally: one looks the offender up by id in
 * AllOffenders, the other receives the offender directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GarneTec.Helpers;
using GarneTec.Services.DTOs;
using Xamarin.Forms.Maps;

namespace GarneTec.PageModels
{
    /// <summary>
    /// Shows one offender on the map among the located offenders of the list it was picked from.
    /// </summary>
    public class ViewLocationSingleOffenderPageModel : BaseMapPageModel
    {
        #region Fields
        private NearbyOffender _selectedOffender;
        private ObservableCollection<NearbyOffender> _allOffenders;
        #endregion

        #region Properties
        public NearbyOffender SelectedOffender
        {
            get => _selectedOffender;
            set
            {
                // object.Equals falls back to reference equality here, since NearbyOffender does
                // not override Equals.
                if (Equals(_selectedOffender, value))
                {
                    return;
                }

                _selectedOffender = value;
                RaisePropertyChanged(nameof(SelectedOffender));
            }
        }

        /// <summary>
        /// The selected offender first, then the other offenders that have a location.
        /// </summary>
        public ObservableCollection<NearbyOffender> AllOffenders
        {
            get => _allOffenders;
            set
            {
                if (Equals(_allOffenders, value))
                {
                    return;
                }

                _allOffenders = value;
                RaisePropertyChanged(nameof(AllOffenders));
            }
        }
        #endregion

        #region Commands
        public ICommand LoadOffenderDetailCommand => SingleExecutionCommand.FromFunc<string>(ExecuteLoadOffenderDetailCommandAsync, 400);

        public ICommand SelectCommand => SingleExecutionCommand.FromFunc<NearbyOffender>(ExecuteSelectCommandAsync, 400);
        #endregion

        #region Overrides
        /// <summary>
        /// Takes the selected offender with its list, as Offender or as NearbyOffender.
        /// </summary>
        public override void Init(object initData)
        {
            NearbyOffender selected;
            IEnumerable<NearbyOffender> others;
            // Any initData that is not the NearbyOffender tuple is cast to the Offender tuple
            // below. Another type throws InvalidCastException. Null passes the cast but fails on
            // data.Item1.
            if (initData is Tuple<NearbyOffender, ObservableCollection<NearbyOffender>> nearbyData)
            {
                selected = nearbyData.Item1;
                // Here a 0 in either coordinate marks no location. Since != compares references,
                // only the picked instance itself is skipped, not an equal copy of it.
                others = nearbyData.Item2.Where(x => x != selected && x.Latitude != 0 && x.Longitude != 0);
            }
            else
            {
                var data = (Tuple<Offender, ObservableCollection<Offender>>)initData;
                selected = ToNearbyOffender(data.Item1);
                // Filters the original Offender objects before converting them, because
                // ToNearbyOffender makes new instances that could never match data.Item1.
                others = data.Item2.Where(x => x != data.Item1 && MapUtils.ValidatePosition(x.Latitude, x.Longitude)).Select(ToNearbyOffender);
            }

            SelectedOffender = selected;
            // The pick always comes first and is kept even without a location. For a list A, B, C
            // with A picked and C unlocated, the result is A, B.
            AllOffenders = new ObservableCollection<NearbyOffender>(new[] { selected }.Concat(others));
            // Position takes latitude first. If the pick's coordinates were unparsable, both are 0
            // and the map centres there.
            MapCenterPosition = new Position(selected.Latitude, selected.Longitude);
        }
        #endregion

        #region Methods
        private async Task ExecuteLoadOffenderDetailCommandAsync(string id)
        {
            CollectDataToFirebase("View_Location_Map_View_Details");
            // When no offender has that id, FirstOrDefault gives null, and OpenOffenderDetailAsync
            // then does nothing.
            await OpenOffenderDetailAsync(AllOffenders.FirstOrDefault(x => x.OffenderID == id));
        }

        private async Task ExecuteSelectCommandAsync(NearbyOffender offender)
        {
            CollectDataToFirebase("View_Location_Pin_View_Details");
            await OpenOffenderDetailAsync(offender);
        }

        private async Task OpenOffenderDetailAsync(NearbyOffender offender)
        {
            if (offender != null)
            {
                // The true argument pushes the details page modally, with the NearbyOffender
                // itself as its init data.
                await CoreMethods.PushPageModel<OffenderDetailPageModel>(offender, true);
            }
        }

        /// <summary>
        /// Coordinates that are not invariant numbers count as no location (0).
        /// </summary>
        private static NearbyOffender ToNearbyOffender(Offender offender)
        {
            // Copies each text field by hand. A field added to both classes needs its own line
            // here, or it stays null.
            return new NearbyOffender
            {
                OffenderID = offender.OffenderID,
                Name = offender.Name,
                Address = offender.Address,
                City = offender.City,
                State = offender.State,
                ZipCode = offender.ZipCode,
                Offense = offender.Offense,
                Age = offender.Age,
                Gender = offender.Gender,
                Race = offender.Race,
                Height = offender.Height,
                Weight = offender.Weight,
                Build = offender.Build,
                Skin = offender.Skin,
                Hair = offender.Hair,
                Eye = offender.Eye,
                CreateDate = offender.CreateDate,
                Latitude = ParseCoordinate(offender.Latitude),
                Longitude = ParseCoordinate(offender.Longitude)
            };
        }

        private static double ParseCoordinate(string value)
        {
            // Float style with the invariant culture accepts "40.7" and "-1.5e1". "40,7", empty
            // text and null all give 0.
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var coordinate) ? coordinate : 0;
        }
        #endregion
    }
}
