/*
 * Lets the user search offenders by full name and open the details or map location of a result.
 * The search command parses the query into first and last name, asks the data manager for matches,
 * and fills the bound Offenders list, capped at MaxListCount entries. The detail and location
 * commands look the chosen offender up by ID in that list, and send a user who is not
 * authenticated to the login page with the same data instead. Every command first logs an
 * analytics event.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BinaryFog.NameParser;
using GarneTec.BL;
using GarneTec.BL.Interfaces;
using GarneTec.Helpers;
using GarneTec.Resources;
using GarneTec.Services.DTOs;

namespace GarneTec.PageModels
{
    public class FindOffendersByNamePageModel : BasePageModel
    {
        #region Fields
        private readonly IDataManager _dataManager;
        /// <summary>
        /// Upper bound on displayed results; larger responses are cut to this size and the user is
        /// told both the cap and the total.
        /// </summary>
        private const int MaxListCount = 200;
        #endregion

        #region Constructors
        public FindOffendersByNamePageModel(IDataManager dataManager)
        {
            // Sets the page name that the back and home commands of BasePageModel send to
            // analytics.
            AppSettings.PageName = "Search_By_Name_Home";
            _dataManager = dataManager;
            Offenders = new ObservableCollection<Offender>();
            IsOffendersVisible = false;
        }
        #endregion

        #region Binding properties
        private bool _isOffendersVisible;
        public bool IsOffendersVisible
        {
            get => _isOffendersVisible;
            set
            {
                if (_isOffendersVisible == value)
                {
                    return;
                }

                _isOffendersVisible = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<Offender> _offenders;
        public ObservableCollection<Offender> Offenders
        {
            get => _offenders;
            set
            {
                if (Equals(_offenders, value))
                {
                    return;
                }

                _offenders = value;
                RaisePropertyChanged();
            }
        }

        private string _searchString;
        public string SearchString
        {
            get => _searchString;
            set
            {
                if (string.Equals(_searchString, value))
                {
                    return;
                }

                _searchString = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Both item commands take the offender's ID string as their parameter.
        /// </summary>
        public ICommand LoadOffenderDetailCommand => SingleExecutionCommand.FromFunc<string>(ExecuteLoadOffenderDetailsCommandAsync, 400);
        public ICommand OpenViewLocationSingleOffenderPageCommand => SingleExecutionCommand.FromFunc<string>(ExecuteOpenOffenderLocationCommandAsync, 400);

        public ICommand SearchNameCommand => SingleExecutionCommand.FromFunc(ExecuteSearchByNameCommandAsync, 20);
        public ICommand OpenHelpModalPageCommand => SingleExecutionCommand.FromFunc(ExecuteOpenHelpModalPageCommandAsync, 20);
        #endregion

        #region Methods
        private async Task ExecuteOpenHelpModalPageCommandAsync()
        {
            CollectDataToFirebase("Search_By_Name_List_Help");
            await CoreMethods.DisplayAlert(CommonRes.Help, GarneTecRes.SearchPeopleByNameHelpMessage, CommonRes.OK);
        }

        private async Task ExecuteSearchByNameCommandAsync()
        {  
            CollectDataToFirebase("Search_By_Name_List_Search_Button");
            // The old list is cleared before validation, so an invalid query leaves an empty,
            // hidden list.
            Offenders.Clear();
            var name = FullNameParser.Parse(SearchString);
            // A request is sent only when the query parses into both a non-blank first name and a
            // non-blank last name.
            if (string.IsNullOrEmpty(SearchString) || string.IsNullOrWhiteSpace(name.FirstName) || string.IsNullOrWhiteSpace(name.LastName))
            {
                IsOffendersVisible = false;
                return;
            }

            ShowLoading(GarneTecRes.Searching);

            // The raw string is sent, not the parsed parts; the reply is a success flag, error
            // text and the list.
            var(isSuccessful, errDescription, responseData) = await _dataManager.GetOffendersByNameAsync(SearchString);
            if (isSuccessful && responseData != null)
            {
                if (responseData.Count == 0)
                {
                    IsOffendersVisible = false;
                    await CoreMethods.DisplayAlert(CommonRes.Notification, GarneTecRes.OffendersNotFound, CommonRes.OK);
                    HideLoading();
                    return;
                }

                if (responseData.Count > MaxListCount)
                {
                    // Example: with 350 matches, the first 200 are shown and the alert is
                    // formatted with 200 and 350.
                    Offenders = new ObservableCollection<Offender>(responseData.Take(MaxListCount));
                    await CoreMethods.DisplayAlert(CommonRes.Notification, string.Format(GarneTecRes.MaxOffenderCountMessage, MaxListCount, responseData.Count), CommonRes.OK);
                }
                else
                {
                    Offenders = new ObservableCollection<Offender>(responseData.Take(MaxListCount));
                }
            }
            else
            {
                // On failure the error text is shown, and the emptied list is still made visible
                // below.
                await CoreMethods.DisplayAlert(CommonRes.Notification, errDescription, CommonRes.OK);
            }

            IsOffendersVisible = true;
            HideLoading();
        }

        private async Task ExecuteOpenOffenderLocationCommandAsync(string id)
        {
            CollectDataToFirebase("Search_By_Name_List_View_Details");
            // FirstOrDefault may give null; the tuple carries the whole list too, so the next page
            // receives both the chosen offender and all results.
            var selectedOffender = Offenders.FirstOrDefault(x => x.OffenderID.Equals(id));
            var offendersData = new Tuple<Offender, ObservableCollection<Offender>>(selectedOffender, Offenders);
            if (AppSettings.IsAuthenticated)
            {
                // The map page is pushed only when the offender exists and its coordinates pass
                // MapUtils.ValidatePosition; otherwise an address-not-found alert is shown.
                if ((selectedOffender != null) && MapUtils.ValidatePosition(selectedOffender.Latitude, selectedOffender.Longitude))
                {
                    await CoreMethods.PushPageModel<ViewLocationSingleOffenderPageModel>(offendersData);
                }
                else
                {
                    await CoreMethods.DisplayAlert(CommonRes.Notification, GarneTecRes.AddressNotFound, CommonRes.OK);
                }
            }
            else
            {
                // Unauthenticated users go to login with the same tuple, which FreshMvvm passes to
                // that page model as its init data.
                await CoreMethods.PushPageModel<LoginPageModel>(offendersData);
            }
        }

        private async Task ExecuteLoadOffenderDetailsCommandAsync(string id)
        {
            CollectDataToFirebase("Search_By_Name_List_View_Details");
            // Uses First, so the id must belong to an offender in Offenders, or an
            // InvalidOperationException is thrown.
            var selectedOffender = Offenders.First(x => x.OffenderID.Equals(id));
            if (AppSettings.IsAuthenticated)
            {
                // The true argument pushes the detail page modally.
                await CoreMethods.PushPageModel<OffenderDetailPageModel>(selectedOffender, true);
            }
            else
            {
                // Set only on this path, not in the location command, before login is pushed with
                // the offender.
                AppSettings.IsNeedOpenModalPage = true;
                await CoreMethods.PushPageModel<LoginPageModel>(selectedOffender);
            }
        }
        #endregion
    }
}
