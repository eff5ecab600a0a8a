using UnityEngine;

namespace GameGUI
{
    /// <summary>
    /// A screen of a SimpleGUI; its GameObject's name is the name it is pushed by.
    /// </summary>
    public class GUIScreenBase : MonoBehaviour
    {
        public SimpleGUI SimpleGui { get; private set; }

        protected void Awake()
        {
            SimpleGui = GetComponentInParent<SimpleGUI>();
        }

        /// <summary>
        /// Called each time the screen is pushed; the base screen has no animation of its own.
        /// </summary>
        public virtual void StartAppearAnimation(bool isModal)
        {
        }

        public string GetName()
        {
            return gameObject.name;
        }
    }
}
