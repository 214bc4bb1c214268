using Xamarin.Forms;

namespace GarneTec.Pages
{
    public partial class MonitoringAreasPage : BasePage
    {
        public MonitoringAreasPage()
        {
            // Hides the navigation bar while this page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Labels the back button on pages pushed above this one, not on this page.
            NavigationPage.SetBackButtonTitle(this, "Back");
        }
    }
}
