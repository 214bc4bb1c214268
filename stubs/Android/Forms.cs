// Stands in for Xamarin.Forms.Platform.Android (Forms, FormsAppCompatActivity, EntryRenderer and the Font extensions).
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using GarneTec.Stubs.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            AndroidPlatform.Init(activity);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        protected void LoadApplication(Application application)
        {
            AndroidPlatform.Load(application);
        }

        /// <summary>The pages get the back button first; unhandled at the root, the activity finishes.</summary>
        public override void OnBackPressed()
        {
            if (!AndroidPlatform.SendBackButtonPressed())
            {
                base.OnBackPressed();
            }
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>
    /// Unlike Xamarin.Forms, where EntryRenderer is an Android ViewGroup that builds its EditText
    /// with the renderer's context, this is a plain class, and its Control is an EditText made
    /// without one.
    /// </summary>
    public class EntryRenderer
    {
        public EntryRenderer(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public EditText Control { get; private set; }

        public Entry Element { get; private set; }

        public void SetElement(Entry element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }

            Element = element;
            element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<Entry>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (e.NewElement != null && Control == null)
            {
                Control = new EditText();
            }
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public static class FontExtensions
    {
        /// <summary>The size in scaled pixels: the point size, or the platform's size for a named one.</summary>
        public static float ToScaledPixel(this Font self)
        {
            return (float)(self.UseNamedSize ? Device.GetNamedSize(self.NamedSize, typeof(Label), false) : self.FontSize);
        }

        public static Typeface ToTypeface(this Font self)
        {
            return new Typeface(self.FontFamily, (TypefaceStyle)self.FontAttributes);
        }
    }
}
