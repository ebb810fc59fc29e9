// Stand-in for Unity's API: UnityEditor.EditorPrefs, a key-value store kept per machine, as Unity does: in EditorPrefs.json
// beside the editor settings (BansheeGZ/BGDBE in the documents folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEditor
{
    public static class EditorPrefs
    {
        private static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "BansheeGZ", "BGDBE", "EditorPrefs.json");
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                {
                    return values;
                }
                var kept = File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
                    : new Dictionary<string, object>();
                // JSON keeps numbers as long and double: back to the int and float they were set as
                values = kept.ToDictionary(pair => pair.Key, pair => pair.Value is long number ? (int)number : pair.Value is double real ? (float)real : pair.Value);
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            if (File.Exists(file)) File.Delete(file);
        }

        /// <summary>
        /// Only key-only getters exist here; Unity also has overloads taking a default value, which
        /// these fix at empty, false or zero.
        /// </summary>
        public static string GetString(string key)
        {
            return Get(key, "");
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool GetBool(string key)
        {
            return Get(key, false);
        }

        public static void SetBool(string key, bool value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }

        private static void Set(string key, object value)
        {
            if (Values.TryGetValue(key, out var old) && Equals(old, value))
            {
                return;
            }
            values[key] = value;
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
