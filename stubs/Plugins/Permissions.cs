// Stands in for Plugin.Permissions: the device grants each permission when the app requests it.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new DevicePermissions();

        private class DevicePermissions : IPermissions
        {
            private readonly ConcurrentDictionary<Permission, bool> _granted = new ConcurrentDictionary<Permission, bool>();

            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                return Task.FromResult(_granted.ContainsKey(permission) ? PermissionStatus.Granted : PermissionStatus.Denied);
            }

            public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
            {
                // Always false, where the plugin asks Android, which gives true once the user has
                // turned a request down.
                return Task.FromResult(false);
            }

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                foreach (var permission in permissions)
                {
                    _granted[permission] = true;
                }

                return Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));
            }
        }
    }
}
