/*
 * Login screen whose XAML is compiled at build time and which shows no navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarneTec.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BasePage
    {
        public LoginPage()
        {
            // Hides the bar even when a NavigationPage hosts this page.
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
        }
    }
}
