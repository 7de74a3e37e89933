// Stands in for Unity's engine: UnityEngine.PlayerPrefs, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string sFolder;
        static readonly Dictionary<string, int> sInts = new Dictionary<string, int>();

        static string FilePath { get { return Path.Combine(sFolder, "PlayerPrefs.txt"); } }

        static void Load()
        {
            string folder = Application.persistentDataPath;
            if (folder == sFolder) return;
            sFolder = folder;
            sInts.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.LastIndexOf('\t'), v;
                if (tab > 0 && int.TryParse(line.Substring(tab + 1), out v)) sInts[line.Substring(0, tab)] = v;
            }
        }

        internal static void Forget() { sFolder = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            int v;
            return sInts.TryGetValue(key, out v) ? v : defaultValue;
        }

        /// <summary>
        /// Writes the whole file on every call and keeps only ints; Unity holds changes in memory
        /// until PlayerPrefs.Save or application quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Load();
            sInts[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in sInts) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines.ToArray());
        }
    }
}
