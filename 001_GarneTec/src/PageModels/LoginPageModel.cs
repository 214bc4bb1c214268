/*
 * Backs the login page. The user name and password arrive through change-notifying properties;
 * LoginCommand checks them, asks IUserManager to sign in, records the session in AppSettings, and
 * then navigates. Init must run before the command, because the stored init data decides where a
 * successful login leads: offender details, the location map, or a fresh main menu.
 * ForgotPasswordCommand only opens the reset address from GarneTecRes outside the app.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using GarneTec.BL;
using GarneTec.BL.Interfaces;
using GarneTec.Helpers;
using GarneTec.Resources;
using GarneTec.Services.DTOs;
using Xamarin.Forms;

namespace GarneTec.PageModels
{
    /// <summary>
    /// Signs the user in, then goes on to what asked for the login: the init data names it.
    /// </summary>
    public class LoginPageModel : BasePageModel
    {
        #region Fields
        private readonly IUserManager _userManager;
        private object _data;
        #endregion

        #region Constructors
        public LoginPageModel(IUserManager userManager)
        {
            // Runs on construction, before Init. MainMenuPageModel overwrites the same setting in
            // its own Init.
            AppSettings.PageName = "Login_Home";
            _userManager = userManager;
        }
        #endregion

        #region Binding properties
        private string _userName;
        public string UserName
        {
            get => _userName;
            set
            {
                // Skips the change event when the text is unchanged; string.Equals also treats two
                // nulls as equal.
                if (string.Equals(_userName, value))
                {
                    return;
                }

                _userName = value;
                RaisePropertyChanged();
            }
        }

        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value))
                {
                    return;
                }

                _password = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Commands
        public ICommand LoginCommand => SingleExecutionCommand.FromFunc(ExecuteLoginCommandAsync, 400);
        public ICommand ForgotPasswordCommand => SingleExecutionCommand.FromFunc(ExecuteForgotPasswordCommandAsync, 20);
        #endregion

        #region Methods
        public override void Init(object initData)
        {
            _data = initData;
        }

        private async Task ExecuteLoginCommandAsync()
        {
            CollectDataToFirebase("Login_Button");
            // Whitespace counts as empty, so a password of "  " stops here without any call to the
            // user manager.
            if (string.IsNullOrWhiteSpace(UserName) || string.IsNullOrWhiteSpace(Password))
            {
                await CoreMethods.DisplayAlert(CommonRes.Warning, "Please enter your username and password.", CommonRes.OK);
                return;
            }

            ShowLoading(CommonRes.Logging_in);
            // The manager returns a pair: a success flag, plus the message shown when the login
            // fails.
            var (isSuccessful, errorMessage) = await _userManager.LoginAsync(UserName, Password);
            if (!isSuccessful)
            {
                ShowErrorAlert(errorMessage);
                return;
            }

            // The server keys monitoring areas by the user name, so it is the user id as well.
            AppSettings.IsAuthenticated = true;
            AppSettings.UserName = UserName;
            AppSettings.UserId = UserName;
            HideLoading();

            // A bare offender needs IsNeedOpenModalPage as well. Without the flag, it falls
            // through to the main-menu branch below.
            if ((_data is Offender || _data is NearbyOffender) && AppSettings.IsNeedOpenModalPage)
            {
                // The flag is cleared before the push, so only this one login leads to the details
                // page.
                AppSettings.IsNeedOpenModalPage = false;
                await CoreMethods.PushPageModel<OffenderDetailPageModel>(_data, true);
                // Closing the details page goes back to the page that asked for the login.
                CurrentPage.Navigation.RemovePage(CurrentPage);
            }
            else if (_data is Tuple<Offender, ObservableCollection<Offender>> || _data is Tuple<NearbyOffender, ObservableCollection<NearbyOffender>>)
            {
                // The tuple is passed on unchanged; ViewLocationSingleOffenderPageModel.Init
                // accepts both tuple shapes tested above.
                await CoreMethods.PushPageModel<ViewLocationSingleOffenderPageModel>(_data);
                CurrentPage.Navigation.RemovePage(CurrentPage);
            }
            else
            {
                // Any other init data, including the null sent by the main menu, replaces the
                // whole navigation stack with a new main menu, so Back cannot return to this page.
                Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MainMenuPageModel>(true));
            }
        }

        private Task ExecuteForgotPasswordCommandAsync()
        {
            CollectDataToFirebase("Login_Forgot_Password");
            Device.OpenUri(new Uri(GarneTecRes.ForgotPasswordUrl));
            // A completed task lets this synchronous work fit the async command signature.
            return Task.FromResult(0);
        }
        #endregion
    }
}
