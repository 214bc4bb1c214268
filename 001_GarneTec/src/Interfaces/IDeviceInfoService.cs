/*
 * Exposes the app's version code, version name and package name as strings.
 */
namespace GarneTec.Interfaces {
    public interface IDeviceInfoService {
        string VersionCode { get; }
        string VersionName { get; }
        string PackageName { get; }
    }
}
