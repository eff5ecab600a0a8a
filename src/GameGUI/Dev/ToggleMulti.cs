/*
 * Steps through a set of state objects. Each hit hides the first active one and shows the next,
 * with wraparound. It then reports the new index and the event name to the listener object's
 * IListener component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Dev {
    public class ToggleMulti : MonoBehaviour {
        public Transform[] States;

        public GameObject Listener;
        public Text ToggleText;
        public string ToggleEvent;

        public void Awake() {
            // Blank labels default to the object's name, and so do empty event names.
            if (ToggleText.text == string.Empty) {
                ToggleText.text = gameObject.name;
            }

            if (string.IsNullOrEmpty(ToggleEvent)) {
                ToggleEvent = name;
            }
        }

        public void OnHit() {
            Hit ();
        }

        void Hit() {
            for (int i = 0; i < States.Length; ++i) {
                // Only the first active state advances. If none is active, nothing changes and the
                // listener is not called.
                if (States[i].gameObject.activeSelf) {
                    int nextState = (i + 1) % States.Length;
                    States [i].gameObject.SetActive (false);
                    States [nextState].gameObject.SetActive (true);

                    if (Listener != null) {
                        Listener.GetComponent<IListener>().OnChangeState(ToggleEvent, nextState);
                    }

                    // Returning here stops the loop from finding the state it just activated and
                    // advancing that one as well.
                    return;
                }
            }
        }

        public interface IListener {
            void OnChangeState(string toggleEvent, int state);
        }
    }
}
