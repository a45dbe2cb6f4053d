// Stand-in for the Unity engine's PlayerPrefs: ints kept in a plain text file, one key=value a
// line, read at first use and written at each change. path is the stand-in's own: the host or a
// test may point it at another file.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        static string readFrom;

        static Dictionary<string, int> Values
        {
            get
            {
                if (readFrom != path)
                {
                    readFrom = path;
                    values = new Dictionary<string, int>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int split = line.LastIndexOf('=');
                            values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
