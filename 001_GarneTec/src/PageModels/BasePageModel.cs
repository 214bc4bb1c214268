/*
 * Base page model that the other page models extend. It tracks a loading flag and caption for the
 * view, sends events to the platform analytics service, shows error alerts on the UI thread,
 * resolves the device location after a permission check, and provides back and home navigation
 * commands. The navigation commands send an analytics event built from AppSettings.PageName, so a
 * page model sets that name before they run.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using GarneTec.Helpers;
using GarneTec.Resources;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using GarneTec.BL;

namespace GarneTec.PageModels
{
    public class BasePageModel : FreshBasePageModel
    {
        #region Binding properties
        /// <summary>
        /// Bound by the view to show a busy indicator; ShowLoading and HideLoading change it
        /// together with the caption.
        /// </summary>
        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                RaisePropertyChanged();
            }
        }

        private string _loadingText;
        public string LoadingText
        {
            get => _loadingText;
            set
            {
                if (string.Equals(_loadingText, value))
                {
                    return;
                }

                _loadingText = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// BackMainMenuCommand and HomeButtonCommand share one handler, so both pop to the root
        /// page.
        /// </summary>
        public ICommand BackMainMenuCommand => SingleExecutionCommand.FromFunc(ExecuteBackMainMenuCommandAsync, 20);
        public ICommand BackButtonCommand => SingleExecutionCommand.FromFunc(ExecuteBackButtonCommandAsync, 20);
        public ICommand HomeButtonCommand => SingleExecutionCommand.FromFunc(ExecuteBackMainMenuCommandAsync, 20);
        #endregion

        #region Methods
        /// <summary>
        /// The caption is set before the flag, so the view already has the text when the indicator
        /// appears.
        /// </summary>
        public void ShowLoading(string message)
        {
            LoadingText = message;
            IsLoading = true;
        }
        
        public void CollectDataToFirebase(string message)
        {           
            DependencyService.Get<IFirebaseAnalytics>().SendEvent(message);
        }

        /// <summary>
        /// Marshalled to the main thread so callers on background threads can report errors; the
        /// loading indicator is cleared before the alert appears.
        /// </summary>
        public void ShowErrorAlert(string responseErrorMessage)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                HideLoading();
                await CoreMethods.DisplayAlert("Error", responseErrorMessage, "Ok");
            });
        }

        public void ShowLoading()
        {
            ShowLoading(string.Empty);
        }

        public void HideLoading()
        {
            LoadingText = string.Empty;
            IsLoading = false;
        }

        /// <summary>
        /// Returns the current position, or null when permission is not granted, no fix arrives or
        /// an exception occurs; on success the coordinates are also stored in AppSettings.
        /// </summary>
        public async Task<Position> GetCurrentLocationAsync()
        {
            Position position = null;

            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                // When permission is missing, an explanation is shown if the platform asks for
                // one, then permission is requested and the status is replaced by the request
                // result.
                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                    {
                        await CoreMethods.DisplayAlert("Need location", "Need that location", "OK");
                    }

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);

                    //Best practice to always check that the key exists
                    if (results.ContainsKey(Permission.Location))
                        status = results[Permission.Location];
                }

                if (status == PermissionStatus.Granted)
                {
                    var locator = CrossGeolocator.Current;
                    // Asks for about 100 m accuracy, waits at most 5 seconds and includes heading.
                    locator.DesiredAccuracy = 100;
                    position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5), null, true);
                    AppSettings.CurrentUserLatitude = position.Latitude;
                    AppSettings.CurrentUserLongitude = position.Longitude;
                }
                else if (status != PermissionStatus.Unknown)
                {
                    await CoreMethods.DisplayAlert("Location Denied", "Can not continue, try again.", "OK");
                }

                if (position == null)
                    return null;
            }
            catch (Exception)
            {
                // Any exception is reported with an alert, and the method returns the position,
                // which is still null.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await CoreMethods.DisplayAlert(CommonRes.Notification, GarneTecRes.UnableToGetLocationMessage, CommonRes.OK);
                });
            }

            return position;
        }

        public async Task ExecuteBackMainMenuCommandAsync()
        {
            CollectDataToFirebase(AppSettings.PageName);
            await CoreMethods.PopToRoot(true);
        }

        public async Task ExecuteBackButtonCommandAsync()
        {
            // The "_Back" suffix separates this event from the main-menu one, which sends the bare
            // page name.
            CollectDataToFirebase(AppSettings.PageName + "_Back");
            await CoreMethods.PopPageModel(false, true);
        }
        #endregion
    }
}
