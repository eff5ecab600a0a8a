/*
 * Labels a log filter button, with a count substituted into BaseText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Dev {
	public class LogFilterButton : MonoBehaviour
	{
		public string BaseText;
		public LogType LogType;
		public Text Text;

		public void Awake()
		{
			SetCounterText(0);
		}

		public void SetCounterText(int cntNumber) {
			if (cntNumber == 0) {
				// With a zero count the label drops everything from the first '(' onward, so
				// "Errors ({0})" shows as "Errors ".
				Text.text = BaseText.Split('(') [0];
			} else {
				Text.text = string.Format (BaseText, cntNumber);
			}
		}
	}
}
