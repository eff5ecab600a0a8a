/*
 * On click, gets the gameplay state from the app state manager and pushes the Screen.Won screen
 * onto its GUI.
 */
using UnityEngine;

public class ButtonWinLevel : MonoBehaviour {
    public void OnButtonClick() {
        WinCurrentLevel();
    }

    void WinCurrentLevel() {
        var state = Alg.Singleton<AppStateManager>.Instance.GetState(typeof(StateGameplay)) as StateGameplay;
        state.GUI.PushScreen("Screen.Won", true);
    }
}
