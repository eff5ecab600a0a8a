// Compact helpers that build scene objects and assets in code, as Unity's scene and prefab files would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        static readonly List<GameObject> roots = new List<GameObject>();

        // A GameObject under parent. A root starts inactive and wakes in Wake(), once its fields are set,
        // as objects loaded with a scene get their serialized values before Awake.
        public static GameObject Go(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
                roots.Add(go);
            }
            else go.transform.SetParent(parent, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Go(name, parent).AddComponent<T>();
        }

        public static GameObject At(this GameObject go, float x, float y, float z)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        // Activates the roots built since the last call, in build order: Awake and OnEnable run.
        public static void Wake()
        {
            var all = roots.ToArray();
            roots.Clear();
            foreach (var r in all) if (r != null && !r.activeSelf) r.SetActive(true);
        }

        // A prefab: an asset hierarchy that gets no messages; Instantiate makes live copies of it.
        public static GameObject Prefab(GameObject root)
        {
            roots.Remove(root);
            return Player.Prefab(root, true);
        }

        // Sets a serialized field of any access, as Unity's serializer does (also a [field: SerializeField]
        // property's backing field).
        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    ?? t.GetField("<" + field + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // A UI object (RectTransform) with no button of its own.
        public static GameObject Ui(string name, Transform parent)
        {
            var go = Go(name, parent);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, float fill = 1f)
        {
            var i = Ui(name, parent).AddComponent<Image>();
            i.fillAmount = fill;
            return i;
        }

        // A screen of the SimpleGUI: inactive until pushed.
        public static T Screen<T>(string name, Transform gui) where T : Component
        {
            var s = Ui(name, gui);
            s.SetActive(false);
            return s.AddComponent<T>();
        }

        public static AudioClip Clip(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }

        // An AudioComponent with its own AudioSource and one empty clip of the given length.
        public static AudioComponent Audio(string id, Transform parent, float length = 1f, bool loop = false)
        {
            var go = Go("Audio." + id, parent);
            var source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            var a = go.AddComponent<AudioComponent>();
            a.id = id;
            a.audioSource = source;
            a.clips = new[] { Clip(id, length) };
            a.loop = loop;
            return a;
        }
    }
}
