// Stand-in for the settings plugin (Plugin.Settings), which can't be had here: the app's preferences,
// key to value, kept in memory for the host's process.
using System.Collections.Generic;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new MemorySettings();
    }

    public class MemorySettings : ISettings
    {
        /// <summary>The stored preferences; clearing them is a fresh install.</summary>
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public string GetValueOrDefault(string key, string defaultValue) => Values.TryGetValue(key, out var value) ? (string)value : defaultValue;
        public bool GetValueOrDefault(string key, bool defaultValue) => Values.TryGetValue(key, out var value) ? (bool)value : defaultValue;
        public bool AddOrUpdateValue(string key, string value) { Values[key] = value; return true; }
        public bool AddOrUpdateValue(string key, bool value) { Values[key] = value; return true; }
    }
}
