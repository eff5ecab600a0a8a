/*
 * Every frame, applies the time scale at the selected option index unless time is paused at zero.
 * TimeScales needs an entry for each option.
 */
using UnityEngine;

namespace GameGUI.Dev {
	public class SwitchButtonTimeScaler : SwitchButtonBase {
		public float[] TimeScales;

		private int _index;

		public override void OnActivate(int index)
		{
			base.OnActivate(index);

			_index = index;
		}

		void Update()
		{
			if (Time.timeScale != 0f) Time.timeScale = TimeScales[_index];
		}
	}
}
