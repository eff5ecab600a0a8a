/*
 * Ties the screen log's lifetime to this object: it is initialised in Awake, with execution order
 * -100 requested, and deinitialised on destroy.
 */
using UnityEngine;

namespace GameGUI.Dev
{
    [ScriptExecutionOrder(-100)]
    public class LogViewActivator : MonoBehaviour {
        public ScreenLog ScreenLog;

        void Awake()
        {
            ScreenLog.Init();
        }

        void OnDestroy()
        {
            ScreenLog.Deinit();
        }
    }
}
