using UnityEngine;

namespace Assets.Plugins.Alg
{
    public static class AlgExtensions
    {
        /// <summary>
        /// The object's name, or with withParents its path "Root/.../Name" of at most depth parents.
        /// </summary>
        public static string GetDebugName(this Transform transform, bool withParents = false, int depth = int.MaxValue)
        {
            string name = transform.name;
            if (!withParents) return name;
            for (Transform p = transform.parent; p != null && depth > 0; p = p.parent, depth--)
                name = p.name + "/" + name;
            return name;
        }

        /// <summary>
        /// Like GetComponentInParent (self included), but inactive objects are searched too.
        /// </summary>
        public static T GetComponentInParentInactive<T>(this GameObject gameObject) where T : Component
        {
            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null) return component;
            }
            return null;
        }
    }
}
