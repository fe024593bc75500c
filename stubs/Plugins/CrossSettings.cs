// Stand-in for Xam.Plugins.Settings (Plugin.Settings), which is not served here: the platform preference
// store, kept as JSON in a file next to the running program so that one start reads what the last wrote.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        class FileSettings : ISettings
        {
            readonly string _file = Path.Combine(AppContext.BaseDirectory, "Settings.json");

            JObject Load()
            {
                return File.Exists(_file) ? JObject.Parse(File.ReadAllText(_file)) : new JObject();
            }

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                JToken value;
                return Load().TryGetValue(key, out value) ? value.ToObject<T>() : defaultValue;
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                var all = Load();
                all[key] = new JValue((object)value);
                File.WriteAllText(_file, all.ToString());
                return true;
            }
        }
    }
}
