// Stand-in for UnityEngine.PlayerPrefs (a JSON file under persistentDataPath, written on each
// change) and JsonUtility (Newtonsoft.Json over the fields Unity serializes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> cache;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (cache == null)
                    cache = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath),
                            new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
                        : new Dictionary<string, string>();
                return cache;
            }
        }

        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out var v) ? v : defaultValue; }

        public static void SetString(string key, string value)
        {
            // Each SetString writes the whole file at once, through Save. Unity instead keeps
            // changes in memory and writes them to disk on Save or when the application quits.
            Prefs[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            var sw = new StringWriter();
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                JsonSerializer.Create(settings).Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

        // Only the serialized fields (public or [SerializeField]); references to Unity objects are left out;
        // a null string, list or serializable class is written as Unity writes it ("", [], {...}).
        class FieldResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                // Fields that hold a UnityEngine.Object are dropped here, unlike Unity's
                // JsonUtility, which writes them as an instance ID object.
                return Serializer.Serialized(type).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Select(f =>
                {
                    var p = base.CreateProperty(f, memberSerialization);
                    p.Readable = p.Writable = true;
                    p.Ignored = false;
                    p.ValueProvider = new Defaulting(p.ValueProvider, f.FieldType);
                    return p;
                }).ToList();
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                c.DefaultCreator = () => Serializer.New(objectType);
                return c;
            }
        }

        class Defaulting : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public Defaulting(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) { inner.SetValue(target, value); }

            public object GetValue(object target)
            {
                var v = inner.GetValue(target);
                if (v != null) return v;
                return type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Serializer.New(type);
            }
        }
    }
}
