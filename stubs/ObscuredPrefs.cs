// Stand-in for the anti-cheat prefs library (CodeStage ObscuredPrefs): plain storage in prefs.json, nothing encrypted.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static Dictionary<string, string> myValues;
        static string myPath;

        // Read from the file on first use, and again whenever the data folder changes.
        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (path != myPath)
                {
                    myPath = path;
                    myValues = File.Exists(path) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return myValues;
            }
        }

        public static bool GetBool(string _key, bool _default = false)
        {
            return Values.TryGetValue(_key, out string value) ? value == "1" : _default;
        }

        public static int GetInt(string _key, int _default = 0)
        {
            return Values.TryGetValue(_key, out string value) ? int.Parse(value) : _default;
        }

        public static string GetString(string _key, string _default = "")
        {
            return Values.TryGetValue(_key, out string value) ? value : _default;
        }

        public static void SetBool(string _key, bool _value)
        {
            Values[_key] = _value ? "1" : "0";
        }

        public static void SetInt(string _key, int _value)
        {
            Values[_key] = _value.ToString();
        }

        public static void SetString(string _key, string _value)
        {
            Values[_key] = _value;
        }

        /// <summary>
        /// Only Save writes the file, so values set after the last Save are lost when the app ends,
        /// while ObscuredPrefs over Unity's PlayerPrefs still writes them on quit.
        /// </summary>
        public static void Save()
        {
            Dictionary<string, string> values = Values;
            File.WriteAllText(myPath, JsonMapper.ToJson(values));
        }
    }
}
