/*
 * Dev UI button handler that calls StateGameplay's static session restart.
 */
using UnityEngine;

namespace GameGUI.Dev
{
    public class ButtonLevelRestart : MonoBehaviour
    {
        public void OnHit()
        {
            StateGameplay.RestartGameSession();
        }
    }
}
