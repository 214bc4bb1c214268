/*
 * Shows offenders near a searched location both on a map and in a list, and sends list, map and
 * search actions to commands on the bound page model. On Android the map is an HTML page in a
 * hybrid web view, and markers are pushed to it as JSON through JavaScript calls. Other platforms
 * use a native custom map whose pins, home pin and center are bound to page model properties. Map
 * markers in the web view are drawn only once both the page finishes loading and the page model
 * raises OffendersLoaded, whichever of the two happens last.
 */
using System;
using System.Linq;
using GarneTec.Models;
using GarneTec.PageModels;
using GarneTec.Services.DTOs;
using Newtonsoft.Json;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace GarneTec.Pages
{
  public partial class OffenderSearchByLocationPage : BasePage
  {
    /// <summary>
    /// Set when the web view page finishes loading. Only Android subscribes to LoadFinished, so on
    /// other platforms this stays false and the JavaScript marker path never runs.
    /// </summary>
    private bool _mapIsLoaded;
    private bool _dataIsLoaded;
    private readonly HybridWebView _hybridWebView;

    public OffenderSearchByLocationPage()
    {
      NavigationPage.SetHasNavigationBar(this, false);

      _hybridWebView = new HybridWebView();

        InitializeComponent();

        // Android gets the web view map. Every other platform gets the native map, which updates
        // through bindings and needs no JavaScript calls.
        if (Device.RuntimePlatform == Device.Android)
        {
            _hybridWebView.VerticalOptions = LayoutOptions.FillAndExpand;
            _hybridWebView.HorizontalOptions = LayoutOptions.FillAndExpand;

            MapWrapperLayout.Children.Add(_hybridWebView);

            _hybridWebView.LoadFinished += LoadFinished;
        }
        else
        {
            var map = new CustomControls.CustomMap
            {
                IsShowingUser = true
            };

            map.SetBinding(CustomControls.CustomMap.HomePinProperty, "SearchDataPin");
            map.SetBinding(CustomControls.CustomMap.CustomPinsProperty, path: "Offenders", converter: new Converters.OffenderToCustomPinConverter());

            map.SetBinding(CustomControls.CustomMap.MapCenterPositionProperty, "MapCenterPosition");

            map.NBOEventHandler += map_NBOEventHandler;


            MapWrapperLayout.Children.Add(map);

            NavigationPage.SetBackButtonTitle(this, "Back");
        }

        // The selection is cleared right after each tap so rows never stay highlighted. Resetting
        // it raises ItemSelected again with null, and the null check makes that second call do
        // nothing.
        ListViewName.ItemSelected += (sender, e) => {
            if (e.SelectedItem == null) return;
            ((ListView)sender).SelectedItem = null;
        };
    }

    /// <summary>
    /// This is the data half of the two-flag handshake. Task.Run keeps JSON serialization off the
    /// UI thread, and each JavaScript call inside it is posted back to the main thread.
    /// </summary>
    private async void BindingContextOnOffendersLoaded(object sender, EventArgs eventArgs)
    {
      _dataIsLoaded = true;

      if (_mapIsLoaded)
      {
        await System.Threading.Tasks.Task.Run(() => ShowAllMarkersAndSetMapCenterPosition());
      }
    }

    private async void LoadFinished(object sender, EventArgs eventArgs)
    {
      _mapIsLoaded = true;

      // The map is sized to the view's current width and height before any markers are added.
      SetDefaultSettingsForMap(_hybridWebView);

      // Lets the HTML map call back with an offender id, which opens that offender's details.
      _hybridWebView.RegisterCallback("openOffenderDetails", OpenOffenderDetails);

      if (_dataIsLoaded)
      {
        await System.Threading.Tasks.Task.Run(() => ShowAllMarkersAndSetMapCenterPosition());
      }
    }

    /// <summary>
    /// The callback may arrive off the main thread, so the command runs on the main thread. A null
    /// binding context skips it.
    /// </summary>
    private void OpenOffenderDetails(string s) =>
        Device.BeginInvokeOnMainThread(() =>
        ((OffenderSearchByLocationPageModel)BindingContext)
      ?.LoadOffenderDetailCommand.Execute(s));

    private void ShowAllMarkersAndSetMapCenterPosition()
    {
      // The map is centered first, then offender markers are added, then the home marker.
      SetMapCenterPosition(_hybridWebView);
      ShowOffendersMarkers();
      ShowHomeMarker();
    }

    private void SetMapCenterPosition(HybridWebView map)
    {
      var viewModel = ((BaseMapPageModel)BindingContext);
      if (viewModel != null)
      {
        Device.BeginInvokeOnMainThread(() => map.CallJsFunction("setMapCenterPosition",
          viewModel.MapCenterPosition));
      }
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      // The map page reloads every time the page appears. On Android this raises LoadFinished
      // again, which re-sends the size, re-registers the callback and, if data is already loaded,
      // redraws the markers.
      _hybridWebView.LoadFromContent("GMap/GMap.html");
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();

      var context = (OffenderSearchByLocationPageModel)BindingContext;

      if (context != null)
      {
        context.OffendersLoaded += BindingContextOnOffendersLoaded;
      }

    }

        private void SetDefaultSettingsForMap(HybridWebView map)
          => map.CallJsFunction("setMapSize", _hybridWebView.Width, _hybridWebView.Height);

    private void ShowHomeMarker()
    {
      var viewModel = (OffenderSearchByLocationPageModel)BindingContext;
      var searchDataPin = viewModel?.SearchDataPin;
      if (searchDataPin != null)
      {
        AddHomeMarkerToMap(searchDataPin);
      }
    }

    private void AddHomeMarkerToMap(HomePin searchDataPin)
    {
      if (searchDataPin == null)
      {
        return;
      }
      // Serializing here means only a string is handed to the main-thread call.
      var homePinJson = JsonConvert.SerializeObject(searchDataPin);

      Device.BeginInvokeOnMainThread(() =>
      {
                _hybridWebView.CallJsFunction("addHomeMarker", homePinJson);
      } );
    }

    private void ShowOffendersMarkers()
    {
      var viewModel = ((OffenderSearchByLocationPageModel)BindingContext);
            var offenders = viewModel?.Offenders;
            // A null or empty offender collection sends no addMarkers call at all.
            if (offenders != null && offenders.Count > 0)
      {
        AddMarkersToMap(offenders);
      }
    }

    private void AddMarkersToMap(System.Collections.ObjectModel.ObservableCollection<NearbyOffender> offenders)
    {
      if (offenders == null)
      {
        return;
      }
      // A snapshot taken with ToArray is serialized, so later changes to the collection do not
      // affect the JSON.
      var offenderJson = JsonConvert.SerializeObject(offenders.ToArray());

      Device.BeginInvokeOnMainThread(() =>
      {
        _hybridWebView.CallJsFunction("addMarkers", offenderJson);
      } );
    }


    private void OffenderCell_OnViewDetailOffenderClicked(object sender, string offenderId)
    => ((OffenderSearchByLocationPageModel)BindingContext)?.LoadOffenderDetailCommand.Execute(offenderId);


    private void map_NBOEventHandler(object sender, CustomPin pin)
    {
      var pageModel = (OffenderSearchByLocationPageModel)BindingContext;
      // If no offender's id matches the pin's, FirstOrDefault returns null and that null is passed
      // to the command.
      pageModel.SelectCommand.Execute(pageModel.Offenders.FirstOrDefault(i => i.OffenderID == pin.OffenderId));
    }
    
    private void OffenderCell_OnViewLocationOffenderClicked(object sender, string offenderId)
    => ((OffenderSearchByLocationPageModel)BindingContext)?.OpenViewLocationSingleOffenderPageCommand.Execute(offenderId);
    
    private void TapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
    {
      var context = ((OffenderSearchByLocationPageModel)BindingContext);
      if (context != null)
      {
        SearchEntry.Unfocus();
        context.SearchLocationCommand.Execute(null);
      }
    }

    void SearchEntry_OnTextChanged(object sender, TextChangedEventArgs e)
    {
      // Logs an event only when the field goes from blank to non-blank. For example, "" to "a" is
      // logged and "a" to "ab" is not; clearing the field and typing again logs once more.
      if (SearchEntry != null && !string.IsNullOrWhiteSpace(e.NewTextValue) && string.IsNullOrWhiteSpace(e.OldTextValue))
      {
        CollectDataToFirebase("Search_By_Location_List_Text_Field");
      }
    }
  }
}
