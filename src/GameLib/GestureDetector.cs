using GameLib.Direction;
using UnityEngine;

namespace GameLib
{
    /// <summary>
    /// Follows the held pointer from where it was pressed and reports the swipe to its listener
    /// each frame; removes itself when the pointer is released or the swipe completes.
    /// </summary>
    public class GestureDetector : MonoBehaviour
    {
        public interface IListener
        {
            /// <summary>
            /// ratio is 0..1 of the swipe length; isComplete is true once, at ratio 1.
            /// </summary>
            void OnGestureProgress(float ratio, Vector3 directionNormalized, bool isComplete);
        }

        /// <summary>
        /// The swipe length as a fraction of the screen width.
        /// </summary>
        public float SwipeLength = 0.2f;

        private IListener _listener;
        private Vector3 _pressPosition;

        /// <summary>
        /// Starts following the pointer; origin Center measures from the press point.
        /// </summary>
        public static GestureDetector MakeSwipe(GameObject target, IListener listener, RelativeDirection origin)
        {
            GestureDetector detector = target.AddComponent<GestureDetector>();
            detector._listener = listener;
            detector._pressPosition = Input.mousePosition;
            return detector;
        }

        private void Update()
        {
            if (!Input.GetMouseButton(0))
            {
                Destroy(this);
                return;
            }
            Vector3 delta = Input.mousePosition - _pressPosition;
            float ratio = Mathf.Clamp01(delta.magnitude / (SwipeLength * Screen.width));
            _listener.OnGestureProgress(ratio, delta.normalized, ratio >= 1f);
            if (ratio >= 1f) Destroy(this);
        }
    }
}
