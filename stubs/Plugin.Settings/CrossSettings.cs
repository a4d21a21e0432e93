// Stand-in for Xam.Plugins.Settings (not served here): the app's key/value settings, kept in a file
// in the user's application data folder (PelbeNia/settings.txt), so that they survive a restart.
// The file holds one "key=value" line per setting, both URI-escaped; it is read on first use and
// written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Plugin.Settings.Abstractions;

[assembly: InternalsVisibleTo("PelbeNia.Tests")]

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, bool value);
        void AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> _current = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => _current.Value;
    }

    /// <summary>The settings file; a new instance reads what the file holds.</summary>
    internal sealed class FileSettings : ISettings
    {
        private readonly string _path = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "PelbeNia", "settings.txt");
        private readonly Dictionary<string, string> _values;

        internal FileSettings()
        {
            _values = File.Exists(_path)
                ? File.ReadAllLines(_path).Select(l => l.Split('='))
                    .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
                : new Dictionary<string, string>();
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key) ?? defaultValue;

        public bool GetValueOrDefault(string key, bool defaultValue) => bool.TryParse(Get(key), out var value) ? value : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            DateTime.TryParse(Get(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var value) ? value : defaultValue;

        public void AddOrUpdateValue(string key, string value) => Set(key, value);

        public void AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());

        public void AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));

        private string Get(string key)
        {
            lock (_values)
                return _values.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>Keeps the value (a null one removes the key) and writes the whole file.</summary>
        private void Set(string key, string value)
        {
            lock (_values)
            {
                if (value == null)
                    _values.Remove(key);
                else
                    _values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllLines(_path, _values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            }
        }
    }
}
