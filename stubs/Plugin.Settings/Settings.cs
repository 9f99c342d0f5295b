// Stand-in for the Xam.Plugins.Settings package (the phone's app settings), which NuGet does not
// serve here. Values are kept in settings.txt, one "key=value" line each, in the folder named by
// the RENNEDEX_SETTINGS_DIR environment variable (else the user's local application data folder
// under RenneDex), so they survive a restart of the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);

        int GetValueOrDefault(string key, int defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        void AddOrUpdateValue(string key, bool value);

        void AddOrUpdateValue(string key, int value);

        void AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    internal class FileSettings : ISettings
    {
        private static string FilePath => Path.Combine(
            Environment.GetEnvironmentVariable("RENNEDEX_SETTINGS_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RenneDex"),
            "settings.txt");

        public bool GetValueOrDefault(string key, bool defaultValue) => Read(key, bool.Parse, defaultValue);

        public int GetValueOrDefault(string key, int defaultValue) => Read(key, s => int.Parse(s, CultureInfo.InvariantCulture), defaultValue);

        public string GetValueOrDefault(string key, string defaultValue) => Read(key, s => s, defaultValue);

        public void AddOrUpdateValue(string key, bool value) => Write(key, value.ToString());

        public void AddOrUpdateValue(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        public void AddOrUpdateValue(string key, string value) => Write(key, value);

        private static T Read<T>(string key, Func<string, T> parse, T defaultValue)
        {
            return Load().TryGetValue(key, out var value) && value != null ? parse(value) : defaultValue;
        }

        /// <summary>A null value is kept as a key without "=", and reads back as null.</summary>
        private static void Write(string key, string value)
        {
            var values = Load();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(x => x.Value == null ? x.Key : x.Key + "=" + Uri.EscapeDataString(x.Value)));
        }

        private static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var split = line.IndexOf('=');
                    if (split < 0)
                        values[line] = null;
                    else
                        values[line.Substring(0, split)] = Uri.UnescapeDataString(line.Substring(split + 1));
                }
            }

            return values;
        }
    }
}
