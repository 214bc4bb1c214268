// Stands in for the device's preferences behind Xam.Plugins.Settings: values kept in a JSON file.
using System.IO;
using System.Text.Json.Nodes;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    /// <summary>
    /// Reads the file on each get and writes it on each change, so every instance on one path sees
    /// the same values.
    /// </summary>
    public class FileSettings : ISettings
    {
        private static readonly object FileLock = new object();
        private readonly string _path;

        public FileSettings(string path)
        {
            _path = path;
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);

        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue);

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);

        public void AddOrUpdateValue(string key, string value) => Set(key, value);

        public void AddOrUpdateValue(string key, double value) => Set(key, value);

        public void AddOrUpdateValue(string key, bool value) => Set(key, value);

        public void Clear()
        {
            lock (FileLock)
            {
                File.Delete(_path);
            }
        }

        private T Get<T>(string key, T defaultValue)
        {
            var value = Read()[key];
            return value == null ? defaultValue : value.GetValue<T>();
        }

        private void Set(string key, JsonNode value)
        {
            lock (FileLock)
            {
                var values = Read();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
                File.WriteAllText(_path, values.ToJsonString());
            }
        }

        private JsonObject Read()
        {
            lock (FileLock)
            {
                return File.Exists(_path) ? JsonNode.Parse(File.ReadAllText(_path)).AsObject() : new JsonObject();
            }
        }
    }
}
