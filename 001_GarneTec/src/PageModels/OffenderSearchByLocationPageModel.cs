/*
 * Searches for offenders near a typed location and shows them either as map pins or as a list. The
 * search command sends SearchString to IDataManager and recenters the map on the returned
 * coordinates. It then reports how many offenders were found, drops a pin labelled with the search
 * text and replaces Offenders with the results. The map and list commands switch three visibility
 * flags; the list view falls back to a not-found state when Offenders is empty. The detail and
 * location commands look an offender up in Offenders by id and push the detail, location or login
 * page depending on AppSettings.IsAuthenticated.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GarneTec.BL;
using GarneTec.BL.Interfaces;
using GarneTec.Helpers;
using GarneTec.Models;
using GarneTec.Resources;
using GarneTec.Services.DTOs;
using MvvmHelpers;
using System;
using Xamarin.Forms;

namespace GarneTec.PageModels
{
	public class OffenderSearchByLocationPageModel : BaseMapPageModel
	{
		#region Constants

		/// <summary>
		/// When a search returns exactly this many offenders, the OffendersFoundMoreThanMessage
		/// text is shown instead of the exact-count message.
		/// </summary>
		public const int MaxReceivedOffendersCount = 200;

		#endregion

		#region Fields

		private readonly IDataManager _dataManager;

		/// <summary>
		/// The map view starts visible, and the list and not-found states start hidden.
		/// </summary>
		private bool _mapLayoutVisible = true;
		private bool _listLayoutVisible;
		private bool _isOffendersNotFound;
		private string _searchString;
		private HomePin _searchDataPin;
		private ObservableCollection<NearbyOffender> _offenders;

		/// <summary>
		/// Raised only on Android, after a successful non-empty search has replaced Offenders.
		/// </summary>
		public event EventHandler OffendersLoaded;

		#endregion

		#region Properties

		public bool MapLayoutVisible
		{
			get => _mapLayoutVisible;
			set
			{
				if (_mapLayoutVisible == value)
				{
					return;
				}

				_mapLayoutVisible = value;
				RaisePropertyChanged(nameof(MapLayoutVisible));
			}
		}

		public bool ListLayoutVisible
		{
			get => _listLayoutVisible;
			set
			{
				if (_listLayoutVisible == value)
				{
					return;
				}

				_listLayoutVisible = value;
				RaisePropertyChanged(nameof(ListLayoutVisible));
			}
		}

		public bool IsOffendersNotFound
		{
			get => _isOffendersNotFound;
			set
			{
				if (_isOffendersNotFound == value)
				{
					return;
				}

				_isOffendersNotFound = value;
				RaisePropertyChanged(nameof(IsOffendersNotFound));
			}
		}

		public string SearchString
		{
			get => _searchString;
			set
			{
				if (string.Equals(_searchString, value, StringComparison.Ordinal))
				{
					return;
				}

				_searchString = value;
				RaisePropertyChanged(nameof(SearchString));
			}
		}

		public HomePin SearchDataPin
		{
			get => _searchDataPin;

			set
			{
				if (Equals(_searchDataPin, value))
				{
					return;
				}

				_searchDataPin = value;
				RaisePropertyChanged(nameof(SearchDataPin));
			}
		}

		public ObservableCollection<NearbyOffender> Offenders
		{
			get => _offenders;

			set
			{
				if (Equals(_offenders, value))
				{
					return;
				}

				_offenders = value;
				// ShowListLayoutCommand is notified too. Its getter builds a new Command, so a
				// binding that reads it again gets a fresh instance.
				RaisePropertyChanged(nameof(ShowListLayoutCommand));
				RaisePropertyChanged(nameof(Offenders));
			}
		}

		#endregion

		#region Commands

		public ICommand SearchLocationCommand => SingleExecutionCommand.FromFunc(ExecuteSearchByLocationCommandAsync, 20);

		public ICommand OpenHelpModalPageCommand => SingleExecutionCommand.FromFunc(ExecuteOpenHelpModalPageCommandAsync, 20);

		public ICommand LoadOffenderDetailCommand => SingleExecutionCommand.FromFunc<string>(ExecuteLoadOffenderDetailCommandAsync, 400);

		public ICommand ShowMapLayoutCommand => new Command(ExecuteShowMapLayoutCommand);

		public ICommand OpenViewLocationSingleOffenderPageCommand => SingleExecutionCommand.FromFunc<string>(ExecuteOpenOffenderLocationCommandAsync, 400);

		public ICommand ShowListLayoutCommand => new Command(ExecuteShowListLayoutCommand);

		/// <summary>
		/// The lambda awaits the private handler so it fits the generic FromFunc with a
		/// NearbyOffender argument.
		/// </summary>
		public ICommand SelectCommand => SingleExecutionCommand.FromFunc<NearbyOffender>(async (offender) => { await ExecuteSelectOffenderCommandAsync(offender); }, 400);

		#endregion

		#region constructors

		public OffenderSearchByLocationPageModel(IDataManager dataManager)
		{
			AppSettings.PageName = "Search_By_Location_Home";
			_dataManager = dataManager;
			// The map starts centred on the user's coordinates stored in AppSettings.
			MapCenterPosition = new Xamarin.Forms.Maps.Position(AppSettings.CurrentUserLatitude, AppSettings.CurrentUserLongitude);
			// The field is typed as ObservableCollection, so this ObservableRangeCollection is
			// held as its base type. Successful searches later replace it with plain
			// ObservableCollection instances.
			Offenders = new ObservableRangeCollection<NearbyOffender>();
		}

		#endregion

		#region private

		private void ExecuteShowMapLayoutCommand()
		{
			CollectDataToFirebase("Search_By_Location_Map");

			ListLayoutVisible = false;
			MapLayoutVisible = true;
			IsOffendersNotFound = false;
		}

		private void ExecuteShowListLayoutCommand()
		{
			CollectDataToFirebase("Search_By_Location_List");

			// For example, with 12 offenders the list is shown; with null or 0 offenders the
			// not-found state is shown. In both cases the map is hidden.
			if (Offenders != null && Offenders.Count > 0)
			{
				IsOffendersNotFound = false;
				ListLayoutVisible = true;
			}
			else
			{
				IsOffendersNotFound = true;
				ListLayoutVisible = false;
			}

			MapLayoutVisible = false;
		}

		private async Task ExecuteSearchByLocationCommandAsync()
		{
			CollectDataToFirebase("Search_By_Location_List_Search_Button");

			// Clearing happens before the empty-string check, so an empty search still removes the
			// current results. Clearing in place keeps the same instance, so the Offenders setter
			// raises nothing.
			Offenders.Clear();

			if (string.IsNullOrEmpty(SearchString))
			{
				return;
			}

			ShowLoading(GarneTecRes.SearchOffenders);

			var (result, error, offenders, lat, lng) = await _dataManager.GetOffendersByLocationAsync(SearchString);

			// The map moves to the returned coordinates before result is checked, so a failed
			// search still recenters the map on whatever lat and lng came back.
			MapCenterPosition = new Xamarin.Forms.Maps.Position(lat, lng);
			if (result)
			{
				if (offenders?.Count > 0)
				{
					// For example, 200 results give the more-than message with 200, and 37 results
					// give the found message with 37.
					var message = offenders.Count == MaxReceivedOffendersCount
						? string.Format(GarneTecRes.OffendersFoundMoreThanMessage, MaxReceivedOffendersCount)
						: string.Format(GarneTecRes.OffendersFoundMessage, offenders.Count);

					await CoreMethods.DisplayAlert(CommonRes.Notification, message, CommonRes.OK);

					// The pin is placed at the searched location and labelled with the user's own
					// search text.
					SearchDataPin = new HomePin
					{
						Label = SearchString,
						Position = new Xamarin.Forms.Maps.Position(lat, lng)
					};

					// Copies the results into a new collection, so the setter raises changes for
					// Offenders and ShowListLayoutCommand.
					Offenders = new ObservableCollection<NearbyOffender>(offenders);
					// On Android, listeners are notified after the new collection is assigned, so
					// the map draws the offenders just found.
					if (Device.RuntimePlatform == Device.Android)
					{
						OffendersLoaded?.Invoke(this, EventArgs.Empty);
					}
				}
				else
				{
					await CoreMethods.DisplayAlert(CommonRes.Notification, GarneTecRes.OffendersNotFound, CommonRes.OK);
				}
			}
			else
			{
				await CoreMethods.DisplayAlert(CommonRes.Notification, error, CommonRes.OK);
			}

			// Runs after the alert in whichever branch was taken; it is not reached by the early
			// return for an empty search string.
			HideLoading();
		}


		private async Task ExecuteSelectOffenderCommandAsync(NearbyOffender offender)
		{
			CollectDataToFirebase("Search_By_Location_View_Details");

			// The analytics event is sent before the null check, so a null selection is still
			// recorded.
			if (offender == null)
			{
				return;
			}

			if (AppSettings.IsAuthenticated)
			{
				await CoreMethods.PushPageModel<OffenderDetailPageModel>(offender, true);
			}
			else
			{
				// The flag is set before the login page is pushed with the offender as its init
				// data.
				AppSettings.IsNeedOpenModalPage = true;
				await CoreMethods.PushPageModel<LoginPageModel>(offender);
			}
		}

		private async Task ExecuteLoadOffenderDetailCommandAsync(string id)
		{
			CollectDataToFirebase("Search_By_Location_View_Details");

			// First throws InvalidOperationException when no offender has this id. string.Equals
			// on the stored id is an ordinal, case-sensitive match.
			var offender = Offenders.First(x => x.OffenderID.Equals(id));
			if (AppSettings.IsAuthenticated)
			{
				// The detail push is queued on the main thread and not awaited, so this method
				// finishes before navigation happens.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await CoreMethods.PushPageModel<OffenderDetailPageModel>(offender, true);
				});
			}
			else
			{
				AppSettings.IsNeedOpenModalPage = true;
				await CoreMethods.PushPageModel<LoginPageModel>(offender);
			}
		}

		private async Task ExecuteOpenOffenderLocationCommandAsync(string id)
		{
			CollectDataToFirebase("Search_By_Location_View_Location");

			var offender = Offenders.First(x => x.OffenderID.Equals(id));

			// Pairs the chosen offender with the full current list, so the next page receives
			// both.
			var res = new Tuple<NearbyOffender, ObservableCollection<NearbyOffender>>(offender, Offenders);

			// A coordinate of exactly 0 counts as missing, so both latitude and longitude must be
			// non-zero to open the location page.
			if (offender.Latitude != 0 && offender.Longitude != 0)
			{
				if (AppSettings.IsAuthenticated)
				{
					await CoreMethods.PushPageModel<ViewLocationSingleOffenderPageModel>(res);
				}
				else
				{
					// Unlike the two detail commands, this path pushes the login page without
					// setting IsNeedOpenModalPage.
					await CoreMethods.PushPageModel<LoginPageModel>(res);
				}
			}
			else
			{
				await CoreMethods.DisplayAlert("Warning", "Address not found. Insufficient data.", "OK");
			}
		}

		private async Task ExecuteOpenHelpModalPageCommandAsync()
		{
			CollectDataToFirebase("Search_By_Location_List_Help");
			await CoreMethods.DisplayAlert("Help", GarneTecRes.LocateOffenderHelpMessage, "OK");
		}

		#endregion
	}

	/// <summary>
	/// A plain data holder: OffenderList starts as an empty list, and Latitude and Longitude
	/// default to 0.
	/// </summary>
	public class SearchByLocationAnswer
	{
		public List<NearbyOffender> OffenderList;
		public double Latitude;
		public double Longitude;

		public SearchByLocationAnswer()
		{
			OffenderList = new List<NearbyOffender>();
		}
	}
}
