using System.Collections.Generic;
using UnityEngine;

namespace GameGUI
{
    /// <summary>
    /// A stack of screens. The screens are children named "Screen.*", inactive until pushed.
    /// </summary>
    public class SimpleGUI : MonoBehaviour
    {
        private readonly List<GUIScreenBase> _stack = new List<GUIScreenBase>();

        /// <summary>
        /// A non-modal screen hides the one below it; a modal one shows over it.
        /// </summary>
        public void PushScreen(string name, bool isModal = false)
        {
            var screen = FindScreen(name);
            var top = PeekScreen();
            if (top != null && !isModal)
            {
                top.gameObject.SetActive(false);
            }
            _stack.Add(screen);
            screen.gameObject.SetActive(true);
            screen.transform.SetAsLastSibling();
            screen.StartAppearAnimation(isModal);
        }

        /// <summary>
        /// Hides the top screen and shows the one below again, without its appear animation.
        /// </summary>
        public void PopScreen()
        {
            var top = PeekScreen();
            if (top == null) return;
            _stack.RemoveAt(_stack.Count - 1);
            top.gameObject.SetActive(false);
            var below = PeekScreen();
            if (below != null)
            {
                below.gameObject.SetActive(true);
            }
        }

        public GUIScreenBase PeekScreen()
        {
            return _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
        }

        private GUIScreenBase FindScreen(string name)
        {
            foreach (var screen in GetComponentsInChildren<GUIScreenBase>(true))
            {
                if (screen.GetName() == name) return screen;
            }
            Debug.LogError("SimpleGUI: no screen " + name);
            return null;
        }
    }
}
