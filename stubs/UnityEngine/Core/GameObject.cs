// Stand-in for UnityEngine.GameObject: components, activation and the component queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool asset; // set on the root of a prefab/asset or of a copy being built: no messages below it

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            Player.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } internal set { activeSelfFlag = value; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT) if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        // Active in the hierarchy and not part of an asset: receives messages.
        internal bool Live
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT) if (!t.gameObject.activeSelfFlag || t.gameObject.asset) return false;
                return true;
            }
        }

        internal bool InAsset
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT) if (t.gameObject.asset) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = Live;
            activeSelfFlag = value;
            Player.LiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            if (c is Behaviour b) Player.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform();
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Serializer.New(type);
            Attach(c);
            Serializer.ApplyDefaults(c);
            if (Live) Player.Activate(c);
            return c;
        }

        void ReplaceTransform()
        {
            var old = transform;
            var rt = new RectTransform();
            Transform.CopyPose(old, rt);
            rt.gameObject = this;
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (var c in old.children) { c.parentT = rt; rt.children.Add(c); }
            comps[comps.IndexOf(old)] = rt;
            transform = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

        // The object itself is searched whatever its active state, as in Unity; its children as GetComponentsInChildren does.
        public T GetComponentInChildren<T>(bool includeInactive = false) { return comps.OfType<T>().Concat(GetComponentsInChildren<T>(includeInactive)).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, r, includeInactive);
            return r.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> r, bool includeInactive)
        {
            r.AddRange(g.comps.OfType<T>());
            foreach (var c in g.transform.children)
                if (includeInactive || c.gameObject.activeSelfFlag) Collect(c.gameObject, r, includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t != null; t = t.parentT)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.comps)
                        if (c is T r) return r;
            return default(T);
        }

        public void SendMessage(string methodName) { Send(methodName, false, null); }
        public void SendMessage(string methodName, object value) { Send(methodName, true, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options == SendMessageOptions.RequireReceiver); }

        void Send(string name, bool hasValue, object value, bool requireReceiver = true)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in comps.ToArray())
            {
                var m = Messages.Find(c.GetType(), name, hasValue ? 1 : 0) ?? (hasValue ? Messages.Find(c.GetType(), name, 0) : null);
                if (m == null) continue;
                received = true;
                Messages.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage: nothing on " + this.name + " has a method " + name);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
