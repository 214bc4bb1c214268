/*
 * Exposes app-wide values as static properties backed by the Plugin.Settings store, so they
 * survive restarts on the device. Each getter and setter goes straight to CrossSettings.Current,
 * using the property's own name as the key. A getter returns a fixed default when nothing was
 * saved. Password is the exception and lives only in a static field. ClearEverything wipes both
 * the store and that field, and UserManager.Logout calls it.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace GarneTec.BL
{
    public static class AppSettings
    {
        /// <summary>
        /// The store is fetched on every access rather than cached, so each property always uses
        /// whatever store the plugin currently provides.
        /// </summary>
        static ISettings Settings => CrossSettings.Current;

        /// <summary>
        /// Keys come from nameof, so renaming a property also changes its stored key, and a value
        /// saved under the old name would no longer be read.
        /// </summary>
        public static string UserId
        {
            get { return Settings.GetValueOrDefault(nameof(UserId), string.Empty); }
            set { Settings.AddOrUpdateValue(nameof(UserId), value); }
        }

        public static string UserName
        {
            get { return Settings.GetValueOrDefault(nameof(UserName), string.Empty); }
            set { Settings.AddOrUpdateValue(nameof(UserName), value); }
        }

        // Kept in memory for this run only, never written to the device's preferences.
        static string _password = string.Empty;

        public static string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public static string MonitorAreaName
        {
            get { return Settings.GetValueOrDefault(nameof(MonitorAreaName), string.Empty); }
            set { Settings.AddOrUpdateValue(nameof(MonitorAreaName), value); }
        }

        public static string PageName
        {
            get { return Settings.GetValueOrDefault(nameof(PageName), string.Empty); }
            set { Settings.AddOrUpdateValue(nameof(PageName), value); }
        }

        public static string DisplayName
        {
            get { return Settings.GetValueOrDefault(nameof(DisplayName), string.Empty); }
            set { Settings.AddOrUpdateValue(nameof(DisplayName), value); }
        }

        public static double CurrentUserLatitude
        {
            // A coordinate that was never saved reads as 0, the same as a stored 0, so callers
            // can't tell the two apart here.
            get { return Settings.GetValueOrDefault(nameof(CurrentUserLatitude), 0d); }
            set { Settings.AddOrUpdateValue(nameof(CurrentUserLatitude), value); }
        }

        public static double CurrentUserLongitude
        {
            get { return Settings.GetValueOrDefault(nameof(CurrentUserLongitude), 0d); }
            set { Settings.AddOrUpdateValue(nameof(CurrentUserLongitude), value); }
        }

        public static bool IsAuthenticated
        {
            get { return Settings.GetValueOrDefault(nameof(IsAuthenticated), false); }
            set { Settings.AddOrUpdateValue(nameof(IsAuthenticated), value); }
        }

        public static bool IsFirstLaunch
        {
            // Defaults to true, so a fresh install or a cleared store reads as a first launch.
            get { return Settings.GetValueOrDefault(nameof(IsFirstLaunch), true); }
            set { Settings.AddOrUpdateValue(nameof(IsFirstLaunch), value); }
        }

        public static bool IsNeedOpenModalPage
        {
            get { return Settings.GetValueOrDefault(nameof(IsNeedOpenModalPage), false); }
            set { Settings.AddOrUpdateValue(nameof(IsNeedOpenModalPage), value); }
        }

        public static void ClearEverything()
        {
            // Clear empties every stored key, after which each getter returns its default again;
            // for example, IsFirstLaunch becomes true.
            Settings.Clear();
            _password = string.Empty;
        }
    }
}
