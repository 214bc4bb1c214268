// Stands in for FreshMvvm's IPageModelCoreMethods and its implementation: navigation on Xamarin.Forms' own INavigation.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods
    {
        Task DisplayAlert(string title, string message, string cancel);
        Task PushPageModel<T>(object data, bool modal = false) where T : FreshBasePageModel;
        Task PopPageModel(bool modal = false, bool animate = true);
        Task PopToRoot(bool animate);
    }

    internal class PageModelCoreMethods : IPageModelCoreMethods
    {
        private readonly FreshBasePageModel _pageModel;

        public PageModelCoreMethods(FreshBasePageModel pageModel)
        {
            _pageModel = pageModel;
        }

        /// <summary>
        /// Navigation goes straight to the current page's INavigation, where FreshMvvm routes it
        /// through the registered IFreshNavigationService.
        /// </summary>
        private INavigation Navigation => _pageModel.CurrentPage.Navigation;

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return _pageModel.CurrentPage.DisplayAlert(title, message, cancel);
        }

        /// <summary>A modal page comes wrapped in a new FreshNavigationContainer, so it can push pages of its own.</summary>
        public Task PushPageModel<T>(object data, bool modal = false) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            return modal ? Navigation.PushModalAsync(new FreshNavigationContainer(page)) : Navigation.PushAsync(page);
        }

        public Task PopPageModel(bool modal = false, bool animate = true)
        {
            return modal ? Navigation.PopModalAsync(animate) : Navigation.PopAsync(animate);
        }

        public Task PopToRoot(bool animate)
        {
            return Navigation.PopToRootAsync(animate);
        }
    }
}
