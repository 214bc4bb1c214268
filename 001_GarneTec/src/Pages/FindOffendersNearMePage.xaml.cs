/*
 * Shows nearby offenders as a list and on a map, and opens detail or location pages from either.
 * On Android the map is a web view that loads a bundled HTML page. Markers are pushed into it as
 * JSON through JavaScript calls, and taps come back through a registered callback. On other
 * platforms a native map control is bound to the page model's home pin, offenders and centre
 * position instead. Two flags track whether the web map and the offender data are ready, so
 * markers are drawn only once both are.
 */
using GarneTec.Converters;
using GarneTec.CustomControls;
using GarneTec.PageModels;
using GarneTec.Services.DTOs;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using XLabs.Forms.Controls;

// ReSharper disable ExplicitCallerInfoArgument
namespace GarneTec.Pages
{
    public partial class FindOffendersNearMePage : BasePage
    {
        /// <summary>
        /// Set when the web page finishes loading; paired with _dataIsLoaded so whichever event
        /// arrives second draws the markers.
        /// </summary>
        private bool _mapIsLoaded;
        private bool _dataIsLoaded;
        /// <summary>
        /// Raises a property change only when the new position differs from the stored one.
        /// </summary>
        private Position MapPosition
        {
            get => _mapPosition;
            set
            {
                if (_mapPosition == value)
                {
                    return;
                }
                _mapPosition = value;
                OnPropertyChanged(nameof(MapPosition));
            }
        }
        private CustomMap _customMap;
        private Position _mapPosition;
        private HybridWebView hybridWebView;
        public FindOffendersNearMePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            hybridWebView = new HybridWebView();
            InitializeComponent();

            // Android gets the web view map, wired to LoadFinished. Every other platform gets the
            // native CustomMap, filled through bindings rather than JavaScript.
            if (Device.RuntimePlatform == Device.Android)
            {
                hybridWebView.VerticalOptions = LayoutOptions.FillAndExpand;
                hybridWebView.HorizontalOptions = LayoutOptions.FillAndExpand;
                hybridWebView.LoadFinished += LoadFinished;
                MapWrapperLayout.Children.Add(hybridWebView);
            }
            else
            {
                _customMap = new CustomMap
                {
                    IsShowingUser = true
                };
                _customMap.SetBinding(CustomMap.HomePinProperty, "HomePin");
                // Offenders pass through OffenderToCustomPinConverter before they reach the map's
                // pin property.
                _customMap.SetBinding(CustomMap.CustomPinsProperty, new Binding("Offenders", converter: new OffenderToCustomPinConverter()));
                _customMap.SetBinding(CustomMap.MapCenterPositionProperty, "MapCenterPosition");
                _customMap.NBOEventHandler += map_NBOEventHandler;
                MapWrapperLayout.Children.Add(_customMap);
                NavigationPage.SetBackButtonTitle(this, "Back");
            }

            // Clearing the selection fires ItemSelected again with a null item. The null check
            // ends that second call, so rows act as taps rather than staying selected.
            ListViewName.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null)
                {
                    return;
                }
                ((ListView)sender).SelectedItem = null;
            };
        }

        /// <summary>
        /// Records that data has arrived. If the map already loaded, draws markers now; otherwise
        /// LoadFinished will do it.
        /// </summary>
        private async void BindingContextOnOffendersLoaded(object sender, EventArgs eventArgs)
        {
            _dataIsLoaded = true;
            if (_mapIsLoaded)
            {
                // Runs on a worker thread so JSON serialisation stays off the UI thread; the
                // JavaScript calls themselves are marshalled back to the main thread.
                await Task.Run(() => { ShowAllMarkers(); });
            }
        }

        /// <summary>
        /// Size and centre are sent to the page before any markers, and the callback is registered
        /// for marker taps raised in JavaScript.
        /// </summary>
        private async void LoadFinished(object sender, EventArgs eventArgs)
        {
            _mapIsLoaded = true;
            SetDefaultSettingsForMap(hybridWebView);
            hybridWebView.RegisterCallback("openOffenderDetails", OpenOffenderDetails);
            if (_dataIsLoaded)
            {
                await Task.Run(() => { ShowAllMarkers(); });
            }

        }

        private void ShowAllMarkers()
        {
            ShowOffendersMarkers();
            ShowHomeMarker();
        }

        protected override void OnAppearing()
        {
            // Reloads the HTML map each time the page appears, which fires LoadFinished again and
            // redraws markers if data is present.
            hybridWebView.LoadFromContent("GMap/GMap.html", null);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var pageModel = (FindOffendersNearMePageModel)BindingContext;
            if (pageModel != null)
            {
                // Subscribes to the new model's load event so markers follow its data.
                pageModel.OffendersLoaded += BindingContextOnOffendersLoaded;
            }
        }

        private void SetDefaultSettingsForMap(HybridWebView map)
        {
            var pageModel = (BaseMapPageModel)BindingContext;
            if (pageModel != null)
            {
                map.CallJsFunction("setMapCenterPosition", pageModel.MapCenterPosition);
                // Passes the web view's current width and height to the JavaScript side.
                map.CallJsFunction("setMapSize", hybridWebView.Width, hybridWebView.Height);
            }
        }

        /// <summary>
        /// Invoked from JavaScript with an offender identifier; the command runs on the main thread
        /// because the callback may arrive on another thread.
        /// </summary>
        private void OpenOffenderDetails(string s)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ((FindOffendersNearMePageModel)BindingContext)?.LoadOffenderDetailCommand.Execute(s);
            });

        }

        private void ShowHomeMarker()
        {
            var homePin = ((BaseMapPageModel)BindingContext)?.HomePin;
            if (homePin != null)
            {
                AddHomeMarkerToMap(homePin);
            }
        }

        private void AddHomeMarkerToMap(Models.HomePin homePin)
        {
            if (homePin == null)
            {
                return;
            }

            string homePinJson = JsonConvert.SerializeObject(homePin);
            Device.BeginInvokeOnMainThread(() =>
            {
                hybridWebView.CallJsFunction("addHomeMarker", homePinJson);
            });
        }

        private void ShowOffendersMarkers()
        {
            // An empty or missing collection sends nothing to the page.
            var offenders = ((FindOffendersNearMePageModel)BindingContext)?.Offenders;
            if (offenders != null && offenders.Count != 0)
            {
                AddMarkersToMap(offenders);
            }
        }

        private void AddMarkersToMap(ObservableCollection<NearbyOffender> offenders)
        {
            if (offenders == null)
            {
                return;
            }

            // Serialises a snapshot array of the collection; the string is built before being
            // queued on the main thread.
            string offenderJson = JsonConvert.SerializeObject(offenders.ToArray());
            Device.BeginInvokeOnMainThread(() =>
            {
                hybridWebView.CallJsFunction("addMarkers", offenderJson);
            });
        }

        private void OffenderCell_OnViewDetailOffenderClicked(object sender, string offenderId)
        {
            ((FindOffendersNearMePageModel)BindingContext)?.LoadOffenderDetailCommand.Execute(offenderId);
        }

        private void map_NBOEventHandler(object sender, Models.CustomPin pin)
        {
            var pageModel = (FindOffendersNearMePageModel)BindingContext;
            // Looks up the offender whose OffenderID matches the tapped pin. If none matches,
            // FirstOrDefault passes null to SelectCommand.
            pageModel.SelectCommand.Execute(pageModel.Offenders.FirstOrDefault(i => i.OffenderID == pin.OffenderId));

        }

        private void OffenderCell_OnViewLocationOffenderClicked(object sender, string offenderId)
        {
            ((FindOffendersNearMePageModel)BindingContext)?.OpenViewLocationSingleOffenderPageCommand.Execute(offenderId);
        }
    }
}
