using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PixelEngine
{
    /// <summary>
    /// In-memory preferences. Only Save writes them to the "PlayerPrefs" save file, and only Load
    /// reads them back.
    /// </summary>
    public static class PixSaveState
    {
        private static Dictionary<string, object> Prefs = new Dictionary<string, object>();

        public static void SetInt(string prefName, int value)
        {
            Prefs[prefName] = value;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a missing name and InvalidCastException for a value of
        /// another type. An int stored by SetInt cannot be read with GetFloat.
        /// </summary>
        public static int GetInt(string prefName)
        {
            return (int)Prefs[prefName];
        }

        public static void SetFloat(string prefName, float value)
        {
            Prefs[prefName] = value;
        }

        public static float GetFloat(string prefName)
        {
            return (float)Prefs[prefName];
        }

        public static void SetString(string prefName, string value)
        {
            Prefs[prefName] = value;
        }

        public static string GetString(string prefName)
        {
            return (string)Prefs[prefName];
        }

        public static bool HasKey(string prefName)
        {
            return Prefs.ContainsKey(prefName);
        }

        public static void DeleteKey(string prefName)
        {
            Prefs.Remove(prefName);
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }

        public static void Load()
        {
            // Cleared first, so a missing save file leaves no preferences rather than stale ones.
            Prefs.Clear();

            if (!PixGame.Instance.SaveFileExists("PlayerPrefs")) return;

            using (StreamReader Reader = new StreamReader(PixGame.Instance.OpenSaveFile("PlayerPrefs", true, false)))
            {
                while (true)
                {
                    string key = Reader.ReadLine();
                    if (key == null)
                    {
                        break;
                    }

                    string value = Reader.ReadLine();
                    // Each entry is two lines: the name prefixed with I, F or S for its type, then
                    // the value. An unknown prefix drops the entry but still consumes its value
                    // line.
                    switch (key[0])
                    {
                        case 'I':
                            Prefs[key.Substring(1)] = int.Parse(value, CultureInfo.InvariantCulture);
                            break;
                        case 'F':
                            Prefs[key.Substring(1)] = float.Parse(value, CultureInfo.InvariantCulture);
                            break;
                        case 'S':
                            Prefs[key.Substring(1)] = value;
                            break;
                    }
                }
            }
        }

        public static void Save()
        {
            using (StreamWriter Writer = new StreamWriter(PixGame.Instance.OpenSaveFile("PlayerPrefs", false, true)))
            {
                foreach (string key in Prefs.Keys)
                {
                    object value = Prefs[key];

                    if (value is int)
                    {
                        Writer.WriteLine("I" + key);
                        // Invariant culture on both sides, so the text round-trips whatever the
                        // device's number format.
                        Writer.WriteLine(((int)value).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (value is float)
                    {
                        Writer.WriteLine("F" + key);
                        Writer.WriteLine(((float)value).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // A null string is written as an empty line and loads back as "".
                        Writer.WriteLine("S" + key);
                        Writer.WriteLine(value);
                    }
                }
            }
        }
    }
}
