// Stand-in for Unity's API: UnityEditor.EditorPrefs, a key-value store kept for the process.
using System.Collections.Generic;

namespace UnityEditor
{
    public static class EditorPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static string GetString(string key)
        {
            return Get(key, "");
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool GetBool(string key)
        {
            return Get(key, false);
        }

        public static void SetBool(string key, bool value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }
    }
}
