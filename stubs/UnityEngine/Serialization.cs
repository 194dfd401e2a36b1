// Stand-in for Unity's serializer: which fields are serialized (public or [SerializeField], not
// [NonSerialized]), the defaults it leaves in them, Instantiate's deep copy, and JsonUtility on
// Newtonsoft.Json with those rules (fields only; an engine object is written as its name; malformed
// JSON throws an ArgumentException).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    // Field types are not checked here, so a Dictionary, an interface or a
                    // multidimensional array counts as serialized, unlike Unity, which skips such
                    // fields.
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType) && list.All(seen => seen.Name != f.Name)));
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        static bool IsSerializableClass(Type type) =>
            type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type)
            && type != typeof(string) && !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// Lists, arrays and [Serializable] classes in serialized fields are never null, as Unity's
        /// serializer leaves them.
        /// </summary>
        internal static void FillSerializedDefaults(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                {
                    continue;
                }

                Type type = field.FieldType;
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (IsList(type) || IsSerializableClass(type))
                {
                    field.SetValue(target, Activator.CreateInstance(type, true));
                }
            }
        }

        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component original && !(original is Transform))
                {
                    CopyFields(original, pair.Value, map, 0);
                }
            }

            copy.active = false;
            copy.SetActive(source.active);
            return copy;
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = parent != null && source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;

            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                map[component] = componentCopy;
            }

            foreach (Transform child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out Object copy) ? copy : engineObject;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value != null && IsList(value.GetType()))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (value != null && depth < 10 && IsSerializableClass(value.GetType()))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }

    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Cloner.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        class ByName : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                writer.WriteValue((Object)value == null ? null : ((Object)value).name);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                return existingValue;
            }
        }

        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            Converters = { new ByName() },
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        });

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            JToken token;
            if (obj is Object)
            {
                var fields = new JObject();
                foreach (FieldInfo field in Cloner.SerializedFields(obj.GetType()))
                {
                    object value = field.GetValue(obj);
                    fields[field.Name] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
                }
                token = fields;
            }
            else
            {
                // Any value is written here, including a number, a string or a top-level array,
                // unlike Unity's JsonUtility, which only writes an object's fields and does not
                // support top-level arrays.
                token = JToken.FromObject(obj, serializer);
            }
            return token.ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }

            try
            {
                using (var reader = new JsonTextReader(new System.IO.StringReader(json)))
                {
                    // Nothing stops T from being a MonoBehaviour here, unlike Unity, which throws
                    // an ArgumentException for such types and requires FromJsonOverwrite for them.
                    return serializer.Deserialize<T>(reader);
                }
            }
            catch (JsonException exception)
            {
                // Unity reports malformed JSON as an ArgumentException.
                throw new ArgumentException("JSON parse error: " + exception.Message, exception);
            }
        }
    }
}
