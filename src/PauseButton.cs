/*
 * Toggles pause by switching Time.timeScale between 0 and 1 on Left Shift or right mouse presses.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
	bool isPauseEnabled;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.Mouse1))
		{
			isPauseEnabled = !isPauseEnabled;

			Time.timeScale = isPauseEnabled == true ? 0 : 1;
		}
	}
}
