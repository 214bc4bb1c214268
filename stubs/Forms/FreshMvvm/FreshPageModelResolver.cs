// Stands in for FreshMvvm's FreshPageModelResolver: finds a page model's page by name and binds the two.
using System;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        /// <summary>XPageModel gets the page XPage of its assembly (PageModels → Pages), then Init(initData).</summary>
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel
        {
            var modelType = typeof(T);
            var pageType = modelType.Assembly.GetType(modelType.FullName.Replace("PageModel", "Page"), true);
            var page = (Page)Activator.CreateInstance(pageType);
            var pageModel = FreshIOC.Container.Resolve<T>();
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(pageModel);
            page.BindingContext = pageModel;
            pageModel.Init(initData);
            return page;
        }
    }
}
