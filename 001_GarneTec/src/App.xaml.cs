/*
 * Starts the application: the constructor turns on App Center analytics and crash reporting,
 * registers the API, user and data service implementations in the FreshMvvm container, and then
 * chooses the root page. Init runs before ShowInitialPage, so the registrations already exist when
 * the page models are resolved. First launch and signed-in users both open on the main menu;
 * everyone else opens on the login page.
 */
using FreshMvvm;
using GarneTec.BL;
using GarneTec.BL.Interfaces;
using GarneTec.BL.Managers;
using GarneTec.PageModels;
using GarneTec.Services;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace GarneTec
{
    public class App : Application
    {
        /// <summary>
        /// These static screen sizes are not assigned in this class.
        /// </summary>
        public static int ScreenHeight;
        public static int ScreenWidth;

        public App()
        {
            SetupAppCenter();

            Init();

            ShowInitialPage();
        }

        private void SetupAppCenter()
        {
            // Starts App Center with the Analytics and Crashes services; one string holds the
            // secret for each platform.
            AppCenter.Start("android={Your Android App secret here};" +
                        "ios={Your iOS App secret here};",
                        typeof(Analytics), typeof(Crashes));

            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;

            // These async calls are not awaited, so the constructor goes on before they finish.
            AppCenter.SetEnabledAsync(true);
            Analytics.SetEnabledAsync(true);
            Crashes.SetEnabledAsync(true);
        }

        private void ShowInitialPage()
        {
            // A first launch goes to the main menu even when the user is not authenticated.
            if (AppSettings.IsFirstLaunch)
            {
                // The true argument goes to the main menu page model as its init data.
                MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MainMenuPageModel>(true));
                return;
            }

            if (AppSettings.IsAuthenticated)
            {
                MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MainMenuPageModel>(true));
                return;
            }
                
            // The login page model is resolved with no init data and wrapped in its own navigation
            // stack.
            MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<LoginPageModel>());
        }

        static void Init()
        {
            FreshIOC.Container.Register<IApiService, ApiService>();
            FreshIOC.Container.Register<IUserManager, UserManager>();
            FreshIOC.Container.Register<IDataManager, DataManager>();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
