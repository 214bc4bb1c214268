/*
 * Shows nearby offenders on a map and in a list, with a different map on each platform. On Android
 * a HybridWebView loads GMap/GMap.html, and markers are sent into it as JSON through JavaScript
 * calls; on other platforms a CustomMap is data-bound to the page model. On Android, markers are
 * drawn only after both the page model's OffendersLoaded and the web view's LoadFinished have
 * fired: each handler sets its flag, and the one that finds both flags set runs ShowAllMarkers on
 * a background task. Each JavaScript call is sent back to the main thread.
 */
using System;
using System.Linq;
using GarneTec.Converters;
using GarneTec.CustomControls;
using GarneTec.Models;
using GarneTec.PageModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using XLabs.Forms.Controls;


namespace GarneTec.Pages
{
    public partial class OffendersInThisAreaPage
	{
        /// <summary>
        /// Set by BindingContextOnOffendersLoaded and never cleared, so each later LoadFinished
        /// (OnAppearing reloads the page) draws the markers again.
        /// </summary>
        bool _dataIsLoaded;
        bool _mapIsLoaded;
        HybridWebView hybridWebView;

		public OffendersInThisAreaPage ()
		{
		    NavigationPage.SetHasNavigationBar(this, false);
            // Created on every platform before InitializeComponent because OnAppearing loads
            // content into it unconditionally; only Android adds it to the layout.
            hybridWebView = new HybridWebView();
            InitializeComponent ();
            if (Device.RuntimePlatform == Device.Android)
		    {
		        NavigationPage.SetTitleIcon(this, "pixel.png");
                hybridWebView.VerticalOptions = LayoutOptions.FillAndExpand;
		        hybridWebView.HorizontalOptions = LayoutOptions.FillAndExpand;
                MapWrapperLayout.Children.Add(hybridWebView);
                hybridWebView.LoadFinished += LoadFinished;
            }
		    else
		    {
		        var map = new CustomMap() { IsShowingUser = true };
		        map.SetBinding(CustomMap.HomePinProperty, new Binding("HomePin"));
		        // The converter turns the page model's Offenders into the pins the map draws.
		        map.SetBinding(CustomMap.CustomPinsProperty, 
                    new Binding("Offenders", converter: new OffenderToCustomPinConverter()));
                map.SetBinding(CustomMap.MapCenterPositionProperty, new Binding("MapCenterPosition"));
		        map.NBOEventHandler += map_NBOEventHandler;
                MapWrapperLayout.Children.Add(map);

                NavigationPage.SetBackButtonTitle(this, "Back");
		    }
		    // Clearing the selection stops rows from staying highlighted. Setting it to null
		    // raises ItemSelected again, and the null check ends that second call.
		    ListViewName.ItemSelected += (sender, e) =>
		    {
		        if (e.SelectedItem == null) return;
		        ((ListView)sender).SelectedItem = null;
		    };
        }
        async void BindingContextOnOffendersLoaded(object sender, EventArgs eventArgs)
        {
            _dataIsLoaded = true;
            if (_mapIsLoaded == false)
                return;

            await System.Threading.Tasks.Task.Run(() =>
            {
                ShowAllMarkers();
            });
        }

        async void LoadFinished(object sender, EventArgs eventArgs)
        {
            _mapIsLoaded = true;
            // Size and center are sent before any markers, and only when a BaseMapPageModel
            // context exists.
            SetDefaultSettingsForMap(hybridWebView);
            // The page script calls back under this name with an offender identifier.
            hybridWebView.RegisterCallback("openOffenderDetails", OpenOffenderDetails);
            if (_dataIsLoaded == false)
                return;

            await System.Threading.Tasks.Task.Run(() =>
            {
                ShowAllMarkers();
            });
        }

        void OpenOffenderDetails(string s)
        {
            // The callback may arrive off the UI thread, so the command runs on the main thread.
            Device.BeginInvokeOnMainThread(() => ((OffendersInThisAreaPageModel)BindingContext)?.LoadOffenderDetailCommand.Execute(s));
        }

        void ShowAllMarkers()
        {
            ShowHomeMarker();
            ShowOffendersMarkers();
        }

        protected override void OnAppearing()
        {
            hybridWebView.LoadFromContent("GMap/GMap.html");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var bindingContext = (OffendersInThisAreaPageModel)BindingContext;
            if (bindingContext != null)
            {
                // The handler is attached to each new page model that is set as the context.
                bindingContext.OffendersLoaded += BindingContextOnOffendersLoaded;
            }
        }

        void SetDefaultSettingsForMap(HybridWebView map)
        {
            var pageModel = (BaseMapPageModel)BindingContext;
            if (pageModel != null)
            {
                map.CallJsFunction("setMapSize", hybridWebView.Width, hybridWebView.Height);
                map.CallJsFunction("setMapCenterPosition", pageModel.MapCenterPosition);
            }
        }

        void ShowHomeMarker()
        {
            //load home pin
            var homePin = ((BaseMapPageModel)BindingContext)?.HomePin;
            if(homePin != null)
                AddHomeMarkerToMap(homePin);
        }

        void AddHomeMarkerToMap(HomePin homePin)
        {
            if (homePin == null) return;
            // Serialized here, on the background task, so only the JavaScript call runs on the
            // main thread.
            var homePinJson = JsonConvert.SerializeObject(homePin);
            Device.BeginInvokeOnMainThread(() => hybridWebView.CallJsFunction("addHomeMarker", homePinJson));
        }

        void ShowOffendersMarkers()
        {
            //load offenders
            var offenders = ((OffendersInThisAreaPageModel)BindingContext)?.Offenders;
            if (offenders != null && offenders.Count != 0)
                AddMarkersToMap(offenders);
        }

        void AddMarkersToMap(System.Collections.ObjectModel.ObservableCollection<Services.DTOs.NearbyOffender> offenders)
        { 
            if (offenders == null) return;
            // ToArray takes a snapshot of the collection, which is sent to addMarkers as one JSON
            // array.
            var offenderJson = JsonConvert.SerializeObject(offenders.ToArray());
            Device.BeginInvokeOnMainThread(() => hybridWebView.CallJsFunction("addMarkers", offenderJson));
        }

        void OffenderCell_OnViewDetailOffenderClicked (object sender, string offenderId)
        {
            ((OffendersInThisAreaPageModel)BindingContext)?.LoadOffenderDetailCommand.Execute(offenderId);
        }
        void OffenderCell_OnViewLocationOffenderClicked(object sender, string offenderId)
        {
            ((OffendersInThisAreaPageModel)BindingContext)?.OpenViewLocationSingleOffenderPageCommand.Execute(offenderId);
        }
        
        void map_NBOEventHandler(object sender, CustomPin pin)
        {
            var bc = (OffendersInThisAreaPageModel)BindingContext;
            // Matches the tapped pin to an offender by OffenderId. If none matches, FirstOrDefault
            // passes null to SelectCommand.
            bc.SelectCommand.Execute(bc.Offenders.FirstOrDefault(i => i.OffenderID == pin.OffenderId));
        }
    }
}
