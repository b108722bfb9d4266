// Stand-in for the package Xam.Plugins.Settings, which is not served here. It keeps the values
// in the file GalmeVio/settings.txt under this user's local application data folder, one
// "key<TAB>value" a line, so that they last across starts. Only the members GalmeVio calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        public static ISettings Current { get; } = new FileSettings();

        private sealed class FileSettings : ISettings
        {
            private static string FilePath => Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                "GalmeVio", "settings.txt");

            private static Dictionary<string, string> Read()
            {
                if (!File.Exists(FilePath))
                    return new Dictionary<string, string>();
                return File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '\t' }, 2)).Where(p => p.Length == 2)
                    .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
            }

            public string GetValueOrDefault(string key, string defaultValue)
            {
                return Read().TryGetValue(key, out var v) ? v : defaultValue;
            }

            public bool GetValueOrDefault(string key, bool defaultValue)
            {
                return Read().TryGetValue(key, out var v) ? bool.Parse(v) : defaultValue;
            }

            public bool AddOrUpdateValue(string key, string value)
            {
                var all = Read();
                // A null value is kept here as an empty string, so a later read gives "" rather
                // than the default; the package instead removes the key when given null.
                all[key] = value ?? "";
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, all.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
                return true;
            }

            public bool AddOrUpdateValue(string key, bool value)
            {
                return AddOrUpdateValue(key, value.ToString());
            }
        }
    }
}
