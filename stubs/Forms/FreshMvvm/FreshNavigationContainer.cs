// Stands in for FreshMvvm's FreshNavigationContainer: a NavigationPage that starts at the given page.
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshNavigationContainer : NavigationPage
    {
        public FreshNavigationContainer(Page page) : base(page)
        {
        }
    }
}
