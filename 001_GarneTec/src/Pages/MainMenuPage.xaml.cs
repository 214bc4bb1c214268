/*
 * Sets up the main menu page with no navigation bar, then loads its layout from XAML.
 */
using GarneTec.Services;
using Xamarin.Forms;

namespace GarneTec.Pages
{
	public partial class MainMenuPage : ContentPage
	{
		public MainMenuPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();
		}
	}
}
