/*
 * Chapter selection screen that keeps the player's stats in a static object stored as JSON under
 * the UserStats PlayerPrefs key, shows running star and score totals, and starts levels. A chapter
 * button fades the camera in, and only when that fade completes is the gameplay session restarted,
 * given its level config and started. The win screen also reads, advances and saves the same
 * static stats.
 */
using Alg;
using DG.Tweening;
using Events;
using Mechanic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI
{
    public class ScreenChapterSelect : GUIScreenBase
    {
        private int _chapterIndex;
        private LevelConfigContainer chapters;
        public Text LabelChapter;
        public String[] ChapterNames;
        public ProgressBar ProgressBarStar;
        public Text Score;
        public Text Stars;

        /// <summary>
        /// Shared with ScreenWon; it keeps its default values when nothing has been saved yet.
        /// </summary>
        public static UserStats _usrStats = new UserStats();
        /// <summary>
        /// These static totals outlive screen instances; each appearance adds the last saved
        /// session's stars and score to them.
        /// </summary>
        private static int _tmpStarSummary = 0;
        private static int _tmpScores = 0;

        public ChapterSelectionController ChapterSelectionController { get; set; }

        private void Awake()
        {
            base.Awake();
            chapters = GetComponent<LevelConfigContainer>();
            LoadUserStats();
        }

        public static void LoadUserStats()
        {
            string content = PlayerPrefs.GetString("UserStats");
            Debug.Log("loading user stats : " + content);
            // An empty or missing entry leaves the current stats untouched.
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            _usrStats = JsonUtility.FromJson<UserStats>(content);
        }
        public static void SaveUserStats()
        {
            string json = JsonUtility.ToJson(_usrStats);
            PlayerPrefs.SetString("UserStats", json);
            Debug.Log("saving user stats : " + json);
        }
        public override void StartAppearAnimation(bool isModal)
        {
            base.StartAppearAnimation(isModal);
            var gameplay = AppStateManager.Instance.GetState(typeof(StateGameplay)) as StateGameplay;
            // A total of 5 stars and a session with 2 stars shows 7.
            _tmpStarSummary += gameplay.SavedSessionStat.Stars;
            _tmpScores += gameplay.SavedSessionStat.Score;
            ProgressBarStar.SetValue(_tmpStarSummary);
            Stars.text = _tmpStarSummary.ToString();
            Score.text = _tmpScores.ToString();
        }

        public void OnSettingsButtonClicked()
        {
            SimpleGui.PushScreen("Screen.Settings");
        }

        public void OnFeedbackButtonClicked()
        {
            string email = "feedback@studio.example";
            string subject = EscapeURL("Dream Walker Suggestion");
            Application.OpenURL("mailto:" + email + "?subject=" + subject);
        }

        string EscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        public void OnChapterButtonClick(int buttonIndex)
        {
            // Button index 1 opens the coming soon screen instead of loading a chapter.
            if (buttonIndex == 1)
            {
                SimpleGui.PushScreen("Screen.ComingSoon");
                return;
            }

            _chapterIndex = buttonIndex;
            Singleton<CameraController>.Instance.FadeIn(_onPlayFadeInComplete);
        }

        public void _onPlayFadeInComplete()
        {
            Debug.Log("_onPlayFadeInComplete");
            EventAggregator.Publish(new EventStartLevelLoading());
            var gameplay = AppStateManager.Instance.GetState(typeof(StateGameplay)) as StateGameplay;
            gameplay.RestartSession();

            Debug.Log("Chapter index " + _chapterIndex);
            // The level inside the chapter comes from the saved ChapterLevelIndex Y value, which
            // the win screen advances.
            gameplay.LevelConfig = chapters.GetLevel(_chapterIndex, _usrStats.ChapterLevelIndex.Y);
            Debug.Log("Running level: " + gameplay.LevelConfig.name);
            AppStateManager.Instance.Start(typeof(StateGameplay));
        }

        public void OnRotateLeftButtonClick()
        {
            ChapterSelectionController.RotateLeft();
        }
        public void OnRotateRightButtonClick()
        {
            ChapterSelectionController.RotateRight();
        }
    }
}
