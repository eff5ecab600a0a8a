/*
 * Every frame, writes the game processor's session statistics as JSON into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Dev
{
	// Class updates only in game.
	public class TextCurrentSessionStat : MonoBehaviour
	{
		private Text _text;

		void Start()
		{
			_text = GetComponent<Text>();
		}

		void Update()
		{
			var gp = Alg.Singleton<GameProcessor>.Instance;
			if (gp == null) {
				return;
			}

			var stat = gp.SessionStat;
			// The true argument makes the JSON indented across several lines.
			_text.text = string.Format("SessionStat: {0}", JsonUtility.ToJson(stat, true));
		}
	}
}
