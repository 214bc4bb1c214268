/*
 * Launcher activity that shows the splash theme during startup and then immediately starts
 * MainActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;

namespace GarneTec.Droid
{
    [Activity(Label = "GarneTec", Icon = "@mipmap/ic_launcher", Theme = "@style/Theme.Splash", MainLauncher = true,
        ScreenOrientation=ScreenOrientation.Portrait,ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
        WindowSoftInputMode = SoftInput.AdjustPan, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Because of NoHistory, this activity is left off the back stack, so pressing back
            // from MainActivity does not return to the splash screen.
            StartActivity(typeof(MainActivity));
        }
    }
}
