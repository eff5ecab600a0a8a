/*
 * In-game HUD that opens the pause screen and exposes its coin and star controls and the world
 * positions of the score and star icons.
 */
using UnityEngine;
using GameGUI.Game;

namespace GameGUI
{
    public class ScreenHUD : GUIScreenBase
    {

        public RectTransform IconScoreTransform;
        public RectTransform IconStarTransform;
        public HUDCoin ControlCoin;
        public HUDStar ControlStar;

        public void OnPauseButtonTap()
        {
            SimpleGui.PushScreen("Screen.Pause");
        }

        public Vector3 GetScorePosition()
        {
            var p = IconScoreTransform.transform.position;
            // The icon's x and y are kept and z is fixed at 1.
            return new Vector3(p.x, IconScoreTransform.transform.position.y,1);
        }

        public Vector3 GetStarPosition()
        {
            var p = IconStarTransform.transform.position;
            return new Vector3(p.x, IconStarTransform.transform.position.y,1);
        }

        public HUDCoin GetCoinControl()
        {
            return ControlCoin;
        }
        public HUDStar GetStarControl()
        { return ControlStar; }

    }
}
