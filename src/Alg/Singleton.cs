using UnityEngine;

namespace Alg
{
    /// <summary>
    /// One scene-wide instance of T, registered in Awake; the newest instance to wake wins.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public LogChecker LogChecker;

        /// <summary>
        /// Null when there is none or it was destroyed.
        /// </summary>
        public static T Instance
        {
            get { return _instance != null ? _instance : null; }
        }

        /// <summary>
        /// Destroys the instance's GameObject and forgets it at once, so a new instance can take
        /// over in the same frame.
        /// </summary>
        public static void KillGameObject()
        {
            if (_instance != null) Destroy(_instance.gameObject);
            _instance = null;
        }

        protected virtual void Awake()
        {
            _instance = this as T;
        }
    }
}
