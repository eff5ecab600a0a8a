// Stand-in for UnityEngine.GUI and Gizmos (nothing drawn; GUI.Label keeps the texts of the last OnGUI
// pass), and the hidden object whose Update/LateUpdate drive what Unity runs inside the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class GUI
    {
        // stand-in API: the texts of the last OnGUI pass, for the host to print.
        public static readonly List<string> LastLabels = new List<string>();

        static GUI()
        {
            // LateUpdate comes before the frame's OnGUI pass.
            EngineHook.OnLateUpdate += LastLabels.Clear;
            Player.Cleared += LastLabels.Clear;
        }

        public static void Label(Rect position, string text)
        {
            EngineHook.Ensure();
            LastLabels.Add(text);
        }
    }

    // Made on demand; made again when destroyed (Player.Clear, a scene change).
    internal class EngineHook : MonoBehaviour
    {
        static EngineHook hook;
        internal static event Action OnUpdate, OnLateUpdate;

        internal static void Ensure()
        {
            if (hook == null)
                hook = new GameObject("[StandIn Engine]").AddComponent<EngineHook>();
        }

        void Update() => OnUpdate?.Invoke();
        void LateUpdate() => OnLateUpdate?.Invoke();
    }
}
