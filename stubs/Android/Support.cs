// Stands in for the Android Support library members that 002 calls (AppCompatActivity, ContextCompat).
using System.IO;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>Finds the id's name in the app's Resource.Drawable and reads Resources/drawable/name.*.</summary>
        public static Drawable GetDrawable(Context context, int id)
        {
            var name = context.GetType().Assembly.GetTypes()
                .Where(t => t.Name == "Drawable" && t.DeclaringType?.Name == "Resource")
                .SelectMany(t => t.GetFields())
                .First(f => f.IsLiteral && (int)f.GetRawConstantValue() == id).Name;
            return new Drawable(Directory.GetFiles(Path.Combine(context.AppFolder, "Resources", "drawable"), name + ".*").Single());
        }
    }
}
