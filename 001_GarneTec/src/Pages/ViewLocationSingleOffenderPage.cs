/*
 * Shows a chosen offender and the other offenders on a map, using a web view running a JavaScript
 * map on Android and a bound native map control on other platforms. On Android, markers can only
 * be drawn once both the web page has loaded and the binding context is set; two flags record
 * these events, and whichever comes second draws the markers and centres the map on a worker
 * thread, sending each JavaScript call back to the main thread. Marker taps come back either
 * through a registered JavaScript callback or through the native map's event, and run commands on
 * the page model.
 */
using System;
using GarneTec.CustomControls;
using GarneTec.Models;
using GarneTec.PageModels;
using GarneTec.Services.DTOs;
using Newtonsoft.Json;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using System.Linq;
using System.Threading.Tasks;
using GarneTec.Converters;

namespace GarneTec.Pages
{
    public partial class ViewLocationSingleOffenderPage
    {
        private bool _dataIsLoaded;
        private bool _mapIsLoaded;
        /// <summary>
        /// Created on every platform so OnAppearing can load it, but added to the layout and wired
        /// to LoadFinished only on Android.
        /// </summary>
        private HybridWebView hybridWebView;
        public ViewLocationSingleOffenderPage()
        {
            hybridWebView = new HybridWebView();
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                hybridWebView.VerticalOptions = LayoutOptions.FillAndExpand;
                hybridWebView.HorizontalOptions = LayoutOptions.FillAndExpand;
                hybridWebView.LoadFinished += LoadFinished;
                MapWrapperLayout.Children.Add(hybridWebView);
            }
            else
            {
                var map = new CustomMap {IsShowingUser = true};
                // Pins come from AllOffenders through a converter, and the centre follows the page
                // model's MapCenterPosition.
                map.SetBinding(CustomMap.CustomPinsProperty, new Binding(nameof(ViewLocationSingleOffenderPageModel.AllOffenders), converter: new SingleOffenderToCustomPinConverter()));
                map.SetBinding(CustomMap.MapCenterPositionProperty, new Binding("MapCenterPosition"));
                map.NBOEventHandler += map_NBOEventHandler;
                MapWrapperLayout.Children.Add(map);

                NavigationPage.SetBackButtonTitle(this, "Back");
            }
        }

        private async void LoadFinished(object sender, EventArgs eventArgs)
        {
            _mapIsLoaded = true;
            SetDefaultSettingsForMap(hybridWebView);
            // Lets the page script call back with a string that is passed to
            // LoadOffenderDetailCommand.
            hybridWebView.RegisterCallback("openOffenderDetails", OpenOffenderDetails);

            if (_dataIsLoaded)
            {
                await Task.Run(() =>
                {
                    ShowAllMarkersAndSetMapCenterPosition();
                });
            }
        }

        private void OpenOffenderDetails(string s)
        {
            // The command runs on the main thread; nothing happens if the binding context is not a
            // ViewLocationSingleOffenderPageModel.
            Device.BeginInvokeOnMainThread(() =>
            {
                (BindingContext as ViewLocationSingleOffenderPageModel)?.LoadOffenderDetailCommand.Execute(s);
            });
        }

        private void ShowAllMarkersAndSetMapCenterPosition()
        {
            // Draws all markers, centres the map, then adds the selected offender's marker, each
            // call queued to the main thread in that order.
            ShowOffendersMarkers();
            SetMapCenterPosition(hybridWebView);
            ShowSelectedMarker();
        }

        private void SetMapCenterPosition(HybridWebView map)
        {
            var viewModel = BindingContext as BaseMapPageModel;

            if (viewModel != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    map.CallJsFunction("setMapCenterPosition", viewModel.MapCenterPosition);
                });
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the map HTML each time the page appears.
            hybridWebView.LoadFromContent("GMap/GMap.html");
        }

        protected override async void OnBindingContextChanged()
        {
            // Marks the data as ready; markers are drawn here only if the map page has already
            // loaded, otherwise LoadFinished draws them.
            _dataIsLoaded = true;
            base.OnBindingContextChanged();
            if (_mapIsLoaded)
            {
                await Task.Run(() =>
                {
                    ShowAllMarkersAndSetMapCenterPosition();
                });
            }
        }

        private void SetDefaultSettingsForMap(HybridWebView map)
        {
            var viewModel = BindingContext as BaseMapPageModel;

            if (viewModel != null)
            {
                // Sizes the script map to the web view's current size, then centres it and sets
                // map mode 1 before any markers are added.
                map.CallJsFunction("setMapSize", hybridWebView.Width, hybridWebView.Height);
                map.CallJsFunction("setMapCenterPosition", viewModel.MapCenterPosition);
                hybridWebView.CallJsFunction("setMapMode", 1);
            }
        }

        private void ShowSelectedMarker()
        {
            var pageModel = BindingContext as ViewLocationSingleOffenderPageModel;
            var selectedOffender = pageModel?.SelectedOffender;

            if (selectedOffender != null)
            {
                AddSelectedMarkerToMap(selectedOffender);
            }
        }

        private void AddSelectedMarkerToMap(NearbyOffender selectedOffender)
        {
            if (selectedOffender == null)
            {
                return;
            }

            // The offender is serialized to JSON so the script receives it as a single string
            // argument.
            var offenderJson = JsonConvert.SerializeObject(selectedOffender);
            Device.BeginInvokeOnMainThread(() => { hybridWebView.CallJsFunction("addSingleOffenderMarker", offenderJson); });
        }

        private void ShowOffendersMarkers()
        {
            var pageModel = BindingContext as ViewLocationSingleOffenderPageModel;
            var offenders = pageModel?.AllOffenders;

            if (offenders == null || offenders.Count == 0)
            {
                return;
            }
            AddMarkersToMap(offenders);
        }

        private void AddMarkersToMap(System.Collections.ObjectModel.ObservableCollection<NearbyOffender> offenders)
        {
            if (offenders == null)
            {
                return;
            }

            // The whole collection goes as one JSON array in a single addMarkers call.
            var offenderJson = JsonConvert.SerializeObject(offenders.ToArray());
            Device.BeginInvokeOnMainThread(() => { hybridWebView.CallJsFunction("addMarkers", offenderJson); });
        }

        private void map_NBOEventHandler(object sender, CustomPin pin)
        {
            var pageModel = BindingContext as ViewLocationSingleOffenderPageModel;
            // Falls back to the selected offender when no offender in AllOffenders has the pin's
            // ID.
            var offender = pageModel.AllOffenders.FirstOrDefault(i => i.OffenderID == pin.OffenderId) ?? pageModel.SelectedOffender;
            pageModel.SelectCommand.Execute(offender);
        }
    }
}
