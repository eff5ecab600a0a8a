// Stand-in for UnityEngine.Object: identity, destroyed-is-null comparison, Instantiate, Destroy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objName; }
            set { if (this is Component c) c.gameObject.name = value; else objName = value; }
        }

        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        // Destroy takes effect at the end of the frame, or once `t` seconds of scaled time have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            if (t > 0f) Player.delayed.Add(new KeyValuePair<Object, double>(obj, Time.t + t));
            else Player.pending.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }

        public static Object Instantiate(Object original) { return Clone(original, null, 0, default, default); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, 1, default, default); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace ? 0 : 1, default, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, 2, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, 2, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        // place: 0 = keep the original's world pose, 1 = its local pose under `parent`, 2 = the given world pose.
        static Object Clone(Object original, Transform parent, int place, Vector3 pos, Quaternion rot)
        {
            var map = new Dictionary<Object, Object>();
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            // With a null original, original.GetType() below throws a NullReferenceException;
            // Unity's Instantiate throws an ArgumentException instead.
            if (src == null)
            {
                var copy = Serializer.New(original.GetType()) as Object;
                map[original] = copy;
                Serializer.CopyFields(original, copy, map);
                Serializer.ApplyDefaults(copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CloneTree(src, map);
            root.asset = true; // no messages while it is put together
            var pairs = map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList();
            foreach (var p in pairs) Serializer.CopyFields(p.Key, p.Value, map);
            foreach (var p in pairs) Serializer.ApplyDefaults(p.Value);
            Transform t = root.transform, s = src.transform;
            t.SetParent(parent, false);
            if (place == 1) { t.localPosition = s.localPosition; t.localRotation = s.localRotation; }
            else { t.rotation = place == 2 ? rot : s.rotation; t.position = place == 2 ? pos : s.position; }
            t.localScale = s.localScale;
            root.name = src.name + "(Clone)";
            root.asset = false;
            if (root.Live) Player.Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.tag = src.tag;
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform.CopyPose(src.transform, go.transform);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var nc = (Component)Serializer.New(c.GetType());
                go.Attach(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.parentT = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }
    }
}
