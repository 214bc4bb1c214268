// Stands in for Xam.Plugins.Settings' CrossSettings: the settings kept in the GARNETEC_SETTINGS file.
using System;
using System.IO;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current => new FileSettings(Environment.GetEnvironmentVariable("GARNETEC_SETTINGS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".garnetec", "settings.json"));
    }
}
