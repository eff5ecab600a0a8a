/*
 * Base for debug text labels. It caches its Text and fills it once in Awake, and it refreshes
 * every frame only in EachFrame mode. Subclasses supply the content by overriding UpdateText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Dev
{
    public class BaseDbgText : MonoBehaviour
    {
        public enum UpdateType
        {
            EachFrame, JustOnStart,  Per1, Per5, Per10, OnTouch
        }

        public Text Text;
        public UpdateType UpdateT;

        void Awake()
        {
            Text = GetComponent<Text>();
            UpdateText();
        }

        void Update()
        {
            if (UpdateT == UpdateType.EachFrame) UpdateText();
        }

        public virtual void UpdateText() {}

    }
}
