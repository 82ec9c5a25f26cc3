// Stand-in for the phone's per-application settings store (System.IO.IsolatedStorage.
// IsolatedStorageSettings), which .NET does not have. Save writes the settings to a file in the
// user's application-data folder and ApplicationSettings reads them back at the next start;
// every value comes back as the type it was stored as.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private static IsolatedStorageSettings s_ApplicationSettings;

        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        private readonly string m_Path;

        private IsolatedStorageSettings(string path)
        {
            m_Path = path;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 3)
                    {
                        Type type = Type.GetType(parts[0]);
                        m_Values[Uri.UnescapeDataString(parts[1])] =
                            Convert.ChangeType(Uri.UnescapeDataString(parts[2]), type, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (s_ApplicationSettings == null)
                {
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Damaged");
                    s_ApplicationSettings = new IsolatedStorageSettings(Path.Combine(folder, "settings.txt"));
                }
                return s_ApplicationSettings;
            }
        }

        public object this[string key]
        {
            get { return m_Values[key]; }
            set { m_Values[key] = value; }
        }

        public bool Contains(string key)
        {
            return m_Values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            m_Values.Add(key, value);
        }

        /// <summary>
        /// Each value is saved as text and read back through Convert.ChangeType, so only simple
        /// IConvertible values such as int, bool, float or string come back; the phone's store also
        /// keeps other serializable objects, which this stub cannot restore.
        /// </summary>
        public void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> entry in m_Values)
            {
                lines.Add(entry.Value.GetType().FullName + "\t" + Uri.EscapeDataString(entry.Key) + "\t" +
                    Uri.EscapeDataString(Convert.ToString(entry.Value, CultureInfo.InvariantCulture)));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_Path));
            File.WriteAllLines(m_Path, lines);
        }
    }
}
