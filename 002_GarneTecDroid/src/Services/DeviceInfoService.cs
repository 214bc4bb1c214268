/*
 * Reports the app's package name, version code and version name, read from the Android package
 * manager through the Xamarin.Forms context each time a property is read.
 */
using GarneTec.Interfaces;

namespace GarneTec.Droid.Services
{
    public class DeviceInfoService : IDeviceInfoService
    {
        public string VersionCode => global::Xamarin.Forms.Forms.Context.PackageManager.GetPackageInfo(PackageName, 0).VersionCode.ToString();

        public string VersionName => global::Xamarin.Forms.Forms.Context.PackageManager.GetPackageInfo(PackageName, 0).VersionName;

        public string PackageName => global::Xamarin.Forms.Forms.Context.PackageName;
    }
}
