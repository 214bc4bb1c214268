/*
 * Android renderer for the BorderlessEntry control, registered through the assembly ExportRenderer
 * attribute. It replaces the native text field's background with the EntryBorder drawable and
 * centers text vertically. When FontFamily changes, it reapplies the font size and typeface.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4.Content;
using GarneTec.Droid.Renderers;
using GarneTec.CustomControls;
using Android.Content;

[assembly: ExportRenderer(typeof(BorderlessEntry), typeof(BorderlessEntryRenderer))]
namespace GarneTec.Droid.Renderers
{
    public class BorderlessEntryRenderer : EntryRenderer
    {
        public BorderlessEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is the native view created by the base call, and NewElement is null when the
            // renderer is being detached, so styling runs only for a live element.
            if (Control != null && e.NewElement != null)
            {
                this.Control.Background = ContextCompat.GetDrawable(this.Context, Resource.Drawable.EntryBorder);
                this.Control.Gravity = Android.Views.GravityFlags.CenterVertical;
            }

        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var customEntry = (BorderlessEntry)Element;

            if (e.PropertyName == Entry.FontFamilyProperty.PropertyName)
            {
                SetFont(customEntry);
            }
        }

        private void SetFont(BorderlessEntry view)
        {
            var font = Font.OfSize(view.FontFamily, view.FontSize);

            // A font with the default family and size is left alone, so the platform's own text
            // size and typeface stay in place.
            if (font != Font.Default)
            {
                Control.TextSize = font.ToScaledPixel();
                Control.Typeface = font.ToTypeface();
            }
        }
    }
}
