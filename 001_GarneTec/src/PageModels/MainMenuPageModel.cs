/*
 * Backs the main menu. Init fills the version text from IDeviceInfoService and the greeting from
 * AppSettings. Each menu command records an event through CollectDataToFirebase, then pushes its
 * page with null init data. The sign-in state lives in AppSettings; IsAuthenticated and
 * HelloUserString are only copies, refreshed in Init, each time the page appears, and after
 * logout. Monitoring areas need a signed-in user, while the three offender searches open for
 * anyone.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GarneTec.BL;
using GarneTec.BL.Interfaces;
using GarneTec.Helpers;
using GarneTec.Interfaces;

namespace GarneTec.PageModels
{
    public class MainMenuPageModel : BasePageModel
    {
        #region Fields
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IUserManager _userManager;
        #endregion

        #region Constructors
        public MainMenuPageModel(IDeviceInfoService deviceInfoService, IUserManager userManager)
        {
            _deviceInfoService = deviceInfoService;
            _userManager = userManager;
        }
        #endregion

        #region Binding properties
        private string _version;
        public string Version
        {
            get => _version;
            set
            {
                if (string.Equals(_version, value))
                {
                    return;
                }

                _version = value;
                RaisePropertyChanged();
            }
        }

        private bool _isAuthenticated;
        public bool IsAuthenticated
        {
            get => _isAuthenticated;
            set
            {
                // Equal values raise no change event, so the repeated refreshes on Appearing cost
                // no rebinding when nothing changed.
                if (_isAuthenticated == value)
                {
                    return;
                }

                _isAuthenticated = value;
                RaisePropertyChanged();
            }
        }

        private string _helloUserString;
        public string HelloUserString
        {
            get => _helloUserString;
            set
            {
                if (string.Equals(_helloUserString, value))
                {
                    return;
                }

                _helloUserString = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Commands
        public ICommand OpenFindOffendersNearMePageCommandAsync => SingleExecutionCommand.FromFunc(ExecuteOpenFindOffendersNearMePageCommandAsync, 400);
        public ICommand OpenOffenderSearchByLocationPageCommandAsync => SingleExecutionCommand.FromFunc(ExecuteOpenOffenderSearchByLocationPageCommandAsync, 400);
        public ICommand OpenFindOffendersByNamePageCommandAsync => SingleExecutionCommand.FromFunc(ExecuteOpenFindOffendersByNamePageCommandAsync, 400);
        public ICommand OpenMonitoringAreasPageCommandAsync => SingleExecutionCommand.FromFunc(ExecuteOpenMonitoringAreasPageCommandAsync, 400);
        public ICommand LogoutCommand => SingleExecutionCommand.FromFunc(ExecuteLogoutCommandAsync, 20);
        #endregion

        #region Methods
        public override void Init(object initData)
        {
            AppSettings.IsFirstLaunch = false;
            AppSettings.PageName = "Main_Menu";
            // For example, VersionName 2.1 and VersionCode 15 give "v2.1 (15)".
            Version = "v" + _deviceInfoService.VersionName + " (" + _deviceInfoService.VersionCode + ")";
            RefreshUserState();
            // A login made from a pushed page shows once the menu is back on top.
            CurrentPage.Appearing += (sender, e) => RefreshUserState();
        }

        private void RefreshUserState()
        {
            IsAuthenticated = AppSettings.IsAuthenticated;
            // LoginPageModel stores the typed user name in AppSettings.UserName, so signing in as
            // user1 shows "Hello, user1!", and signed out it reads "Welcome!".
            HelloUserString = IsAuthenticated ? "Hello, " + AppSettings.UserName + "!" : "Welcome!";
        }

        private async Task ExecuteOpenFindOffendersNearMePageCommandAsync()
        {
            CollectDataToFirebase("Main_Menu_Find_Near_Me");
            await CoreMethods.PushPageModel<FindOffendersNearMePageModel>(null);
        }

        private async Task ExecuteOpenOffenderSearchByLocationPageCommandAsync()
        {
            CollectDataToFirebase("Main_Menu_Search_By_Location");
            await CoreMethods.PushPageModel<OffenderSearchByLocationPageModel>(null);
        }

        private async Task ExecuteOpenFindOffendersByNamePageCommandAsync()
        {
            CollectDataToFirebase("Main_Menu_Search_By_Name");
            await CoreMethods.PushPageModel<FindOffendersByNamePageModel>(null);
        }

        private async Task ExecuteOpenMonitoringAreasPageCommandAsync()
        {
            CollectDataToFirebase("Main_Menu_Monitoring_Areas");
            // Areas belong to a user, so a signed-out tap asks for the login first.
            if (AppSettings.IsAuthenticated)
            {
                await CoreMethods.PushPageModel<MonitoringAreasPageModel>(null);
            }
            else
            {
                // The login page gets null init data. After a successful login it therefore
                // replaces the navigation with a new main menu instead of going on to the areas
                // page.
                await CoreMethods.PushPageModel<LoginPageModel>(null);
            }
        }

        private Task ExecuteLogoutCommandAsync()
        {
            CollectDataToFirebase("Main_Menu_Logout");
            // RefreshUserState reads AppSettings again afterwards, so the greeting only changes if
            // Logout clears AppSettings.IsAuthenticated.
            _userManager.Logout();
            RefreshUserState();
            return Task.FromResult(0);
        }
        #endregion
    }
}
