/*
 * Appends each received log message to a text field and keeps a count per LogType, pushing the new
 * count to every filter button whose LogType matches. Init resets the text and counts and
 * subscribes; Deinit unsubscribes, so the two calls go in pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Dev
{
    /// <summary>
    /// Shows the log messages received between Init and Deinit, with a count per LogType on the
    /// filter buttons.
    /// </summary>
    public class ScreenLog : MonoBehaviour
    {
        public Text Text;
        public LogFilterButton[] FilterButtons;

        readonly Dictionary<LogType, int> _counts = new Dictionary<LogType, int>();

        public void Init()
        {
            _counts.Clear();
            Text.text = string.Empty;
            Application.logMessageReceived += OnLogMessage;
        }

        public void Deinit()
        {
            Application.logMessageReceived -= OnLogMessage;
        }

        void OnLogMessage(string condition, string stackTrace, LogType type)
        {
            Text.text += string.Format("[{0}] {1}\n", type, condition);

            int count;
            // A type not seen yet leaves count at 0, so its first message stores 1.
            _counts.TryGetValue(type, out count);
            _counts[type] = ++count;

            foreach (var button in FilterButtons)
            {
                if (button.LogType == type)
                {
                    button.SetCounterText(count);
                }
            }
        }
    }
}
