// Stand-in for UnityEngine.PlayerPrefs (Unity engine): typed key/value settings kept in playerprefs.json in the persistent data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";

        static readonly object sync = new object();
        static Dictionary<string, object> values;
        static string loadedFrom;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value = Get(key);
            return value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value = Get(key);
            return value is float ? (float)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value = Get(key);
            return value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            lock (sync)
            {
                return Values().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (sync)
            {
                if (Values().Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (sync)
            {
                Values().Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (sync)
            {
                Values();
                Write();
            }
        }

        static object Get(string key)
        {
            lock (sync)
            {
                object value;
                return Values().TryGetValue(key, out value) ? value : null;
            }
        }

        static void Set(string key, object value)
        {
            lock (sync)
            {
                Values()[key] = value;
                // Each Set, DeleteKey and DeleteAll writes the file at once in this stub, whereas
                // Unity keeps changes in memory until Save or application quit.
                Write();
            }
        }

        static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }

        /// <summary>The values of the current persistent folder, read again when that folder changed.</summary>
        static Dictionary<string, object> Values()
        {
            string path = FilePath();
            if (values != null && path == loadedFrom) return values;
            values = Read(path);
            loadedFrom = path;
            return values;
        }

        static Dictionary<string, object> Read(string path)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            if (!File.Exists(path)) return result;
            JObject root;
            try
            {
                root = JObject.Parse(File.ReadAllText(path));
            }
            catch (JsonException e)
            {
                Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
                return result;
            }
            foreach (KeyValuePair<string, JToken> pair in root)
            {
                switch (pair.Value.Type)
                {
                    case JTokenType.Integer:
                        result[pair.Key] = pair.Value.Value<int>();
                        break;
                    case JTokenType.Float:
                        result[pair.Key] = pair.Value.Value<float>();
                        break;
                    case JTokenType.String:
                        result[pair.Key] = pair.Value.Value<string>();
                        break;
                }
            }
            return result;
        }

        /// <summary>Ints are written as JSON integers, floats always with a decimal point, strings as strings.</summary>
        static void Write()
        {
            JObject root = new JObject();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (pair.Value is float)
                {
                    root[pair.Key] = new JValue((float)pair.Value);
                }
                else
                {
                    root[pair.Key] = JToken.FromObject(pair.Value);
                }
            }
            string temp = loadedFrom + ".tmp";
            File.WriteAllText(temp, root.ToString(Formatting.Indented));
            File.Move(temp, loadedFrom, true);
        }
    }
}
