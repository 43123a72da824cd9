// Stand-in for the Unity engine (headless): PlayerPrefs, the strings that NGUI's stand-in keeps (the chosen
// language), in a file in Application.persistentDataPath, written at each change.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
        }

        internal static void Reset() { values = null; }
    }
}
