using Android.App;
using Android.Content.PM;
using Android.OS;
using FreshMvvm;
using GarneTec.Droid.Services;
using GarneTec.Interfaces;
using Xamarin.Forms.Platform.Android;

namespace GarneTec.Droid
{
    /// <summary>
    /// The device info service is registered before the App is created, because App resolves the main
    /// menu's page model, which receives it by constructor injection.
    /// </summary>
    [Activity(Label = "GarneTec", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);
            FreshIOC.Container.Register<IDeviceInfoService, DeviceInfoService>();
            LoadApplication(new App());
        }
    }
}
