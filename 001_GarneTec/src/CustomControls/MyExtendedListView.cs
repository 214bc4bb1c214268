using System.Reflection;
using Xamarin.Forms;

namespace GarneTec.CustomControls
{
    /// <summary>
    /// The XAML gives the caching strategy either as a constructor argument or as an attribute.
    /// </summary>
    public class MyExtendedListView : ListView
    {
        private static readonly PropertyInfo BaseCachingStrategy = typeof(ListView).GetProperty(nameof(CachingStrategy));

        public MyExtendedListView()
        {
        }

        public MyExtendedListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }

        /// <summary>
        /// The base property can only be set by ListView's constructor, which XAML calls for
        /// ListView itself alone; the attribute is stored where that constructor stores it.
        /// </summary>
        public new ListViewCachingStrategy CachingStrategy
        {
            get => base.CachingStrategy;
            set => BaseCachingStrategy.SetValue(this, value);
        }
    }
}
