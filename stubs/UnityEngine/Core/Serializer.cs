// Stand-in for Unity's serializer rules: which fields are serialized, the defaults it gives null
// fields, and the deep copy Instantiate makes (references inside the copied hierarchy re-pointed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Engine = typeof(Object).Assembly;
        static readonly Type[] CoreBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>(), copied = new Dictionary<Type, FieldInfo[]>();

        // Fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.
        internal static FieldInfo[] Serialized(Type t)
        {
            if (!serialized.TryGetValue(t, out var r))
                serialized[t] = r = Fields(t).Where(f => !f.IsNotSerialized && !f.IsInitOnly
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, false)).ToArray();
            return r;
        }

        // What Instantiate copies: the serialized fields, plus the state of the engine's own types
        // (stand-in classes keep their state in private fields where Unity keeps it natively).
        static FieldInfo[] Copied(Type t)
        {
            if (!copied.TryGetValue(t, out var r))
                copied[t] = r = Fields(t).Where(f => Serialized(t).Contains(f)
                    || f.DeclaringType.Assembly == Engine && !f.IsNotSerialized && IsSerializable(f.FieldType, true)).ToArray();
            return r;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && Array.IndexOf(CoreBases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    yield return f;
        }

        internal static bool IsSerializable(Type t, bool engine)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), engine);
            // A list or array whose elements are themselves lists or arrays passes this check, so
            // List<List<int>> counts as serialized here. Unity does not serialize such nested
            // containers and skips the field.
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0], engine);
            if (engine && typeof(IDictionary).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface) return true;
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            if (t.Assembly == Engine && t.Namespace == "UnityEngine" && (t.IsValueType || t.Name == "AnimationCurve")) return true;
            return t.IsSerializable && !(t.Namespace ?? "").StartsWith("System");
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static object New(Type t)
        {
            var c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : FormatterServices.GetUninitializedObject(t);
        }

        // Serializer defaults: null strings, arrays, lists, serializable classes and curves get a value.
        internal static void ApplyDefaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Serialized(o.GetType()))
            {
                var t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum) continue;
                var v = f.GetValue(o);
                if (v == null)
                {
                    v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                    f.SetValue(o, v);
                }
                if (!(v is string) && !(v is IEnumerable) && t.Assembly != Engine)
                {
                    ApplyDefaults(v, depth + 1);
                    if (t.IsValueType) f.SetValue(o, v);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Copied(to.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }

        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || t.IsPrimitive || t.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 9) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return r;
            }
            if (v is IList l && IsList(t))
            {
                var r = (IList)New(t);
                foreach (var e in l) r.Add(Copy(e, t.GetGenericArguments()[0], map, depth + 1));
                return r;
            }
            if (v is IDictionary d)
            {
                var r = (IDictionary)New(v.GetType());
                foreach (DictionaryEntry e in d) r[e.Key] = Copy(e.Value, e.Value?.GetType() ?? typeof(object), map, depth + 1);
                return r;
            }
            if (t.IsValueType && !HasReferences(t)) return v;
            var c = t.IsValueType ? v : New(t.Assembly == Engine ? v.GetType() : t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        static readonly Dictionary<Type, bool> refs = new Dictionary<Type, bool>();
        static bool HasReferences(Type t)
        {
            if (!refs.TryGetValue(t, out var r))
                refs[t] = r = Copied(t).Any(f => !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasReferences(f.FieldType)));
            return r;
        }
    }
}
