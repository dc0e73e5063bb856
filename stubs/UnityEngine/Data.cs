// A plain stand-in for Unity's engine: JSON of public fields, PlayerPrefs in a file, and the field attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Only public instance fields are written and read, whereas Unity's JsonUtility also
        /// serializes private fields marked SerializeField.
        /// </summary>
        public static string ToJson(object obj) =>
            JsonSerializer.Serialize(Fields(obj.GetType()).ToDictionary(f => f.Name, f => f.GetValue(obj)));

        public static T FromJson<T>(string json)
        {
            var obj = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            try
            {
                using var document = JsonDocument.Parse(json);
                foreach (var field in Fields(typeof(T)))
                    if (document.RootElement.TryGetProperty(field.Name, out var value)) field.SetValue(obj, value.Deserialize(field.FieldType));
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            return obj;
        }

        static FieldInfo[] Fields(Type type) => type.GetFields(BindingFlags.Public | BindingFlags.Instance);
    }

    public static class PlayerPrefs
    {
        static string Path => System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, float> Read() =>
            File.Exists(Path) ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(Path)) : new Dictionary<string, float>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static float GetFloat(string key) => Read().GetValueOrDefault(key);

        /// <summary>
        /// Each call rewrites the file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(Path, JsonSerializer.Serialize(prefs));
        }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
