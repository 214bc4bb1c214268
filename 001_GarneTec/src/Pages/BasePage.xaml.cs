/*
 * Base Xamarin.Forms page that sets a title (except on iOS) and a title icon, and logs back-button
 * presses as analytics events through the IFirebaseAnalytics service resolved by
 * DependencyService.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GarneTec.BL;

namespace GarneTec.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ContentPage
    {
        public BasePage()
        {

            InitializeComponent();
            if (Device.OS != TargetPlatform.iOS) {
                this.Title = "Back";
            }

            NavigationPage.SetTitleIcon(this, "pixel.png");

        }


        protected override bool OnBackButtonPressed()
        {

            // The event name is the shared AppSettings.PageName plus "_Back", so a PageName of
            // "Home" sends "Home_Back".
            CollectDataToFirebase(AppSettings.PageName + "_Back");
            // The base result is discarded.
            base.OnBackButtonPressed();

            return false;//we should return false to let the app close its self

        }


        public void CollectDataToFirebase(string message)
        {

            // The implementation is looked up again on every call.
            DependencyService.Get<IFirebaseAnalytics>().SendEvent(message);

        }

    }
}
