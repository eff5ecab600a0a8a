/*
 * Win screen that pauses time with a zero time scale entry, shows the session's score and stars,
 * and advances and saves the shared chapter level index; its play button pops that entry and
 * returns to chapter selection.
 */
using Alg;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI
{
    public class ScreenWon : GUIScreenBase
    {
        private int _pauseLevel;
        public Text TextScoreValue;
        public StarContainer StarContainer;

        public override void StartAppearAnimation(bool isModal)
        {
            _pauseLevel = Singleton<GameProcessor>.Instance.TimeScaleManager.Push(0);
            base.StartAppearAnimation(isModal);

            TextScoreValue.text = Singleton<GameProcessor>.Instance.SessionStat.Score.ToString();
            StarContainer.Show(Singleton<GameProcessor>.Instance.SessionStat.Stars);

            // This runs on each appearance, so every showing advances the level once.
            ScreenChapterSelect._usrStats.IncreaseChapterLevelIndex();
            ScreenChapterSelect.SaveUserStats();
        }

        public void OnPlayButtonClick()
        {
            Singleton<GameProcessor>.Instance.TimeScaleManager.Pop(_pauseLevel);
            SimpleGui.PopScreen();
            AppStateManager.Instance.Start(typeof(StateChapterSelect));
        }
    }
}
