// Stands in for Xam.Plugins.Settings' ISettings: the app's key/value preferences.
namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// The plugin's ISettings also has Remove and Contains.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, double value);
        void AddOrUpdateValue(string key, bool value);
        void Clear();
    }
}
