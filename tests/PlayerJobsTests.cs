/*
 * Runs the player's scenes through text commands. Start resets Player and launches a scene with a
 * new GUID-named temp path. The tests then use Commands.Run for look, wait, click, press, drag and
 * release, and Commands.Find to reach scene objects. Results are checked against the text that
 * look returns and against component values.
 */
using System;
using System.IO;
using GameGUI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs 1 and 2 of shared/PLAYER.md through the player's scenes and commands.
    public class PlayerJobsTests
    {
        /// <summary>
        /// Player.Clear runs before Program.Start so state from an earlier test does not leak in.
        /// The GUID gives each run a separate path.
        /// </summary>
        static void Start(int scene)
        {
            Player.Clear();
            Program.Start(scene, Path.Combine(Path.GetTempPath(), "player-jobs-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// The returned text holds lines such as "screens: …", "state: …" and "text Name: \"…\"",
        /// which the tests match with Contains.
        /// </summary>
        static string Look() => Commands.Run("look");

        [Fact]
        public void Job1_LoaderBarRisesThenWelcomeThenChapterSelect()
        {
            Start(0);
            float last = 0f;
            bool between = false;
            // The loop runs while LoadingBar exists. Fill may never drop. between records one
            // frame mid-load whose text equals the truncated percent, for example fill 0.456 shows
            // "45%". The frame cap of 30 stops a stuck load from looping forever.
            while (Commands.Find("LoadingBar") is GameObject bar)
            {
                float fill = bar.GetComponent<Image>().fillAmount;
                Assert.True(fill >= last);
                between |= fill > 0f && fill < 1f && Commands.Find("ProgressText").GetComponent<Text>().text == (int)(fill * 100) + "%";
                last = fill;
                Commands.Run("wait 0.03");
                Assert.True(Time.frameCount < 30);
            }
            Assert.True(between);
            // Waits one more frame after the bar is gone before the welcome screen is checked.
            Commands.Frames(1);
            Assert.Contains("screens: Screen.Welcome", Look());
            Commands.Run("wait 2");
            var look = Look();
            Assert.Contains("state: StateChapterSelect", look);
            Assert.Contains("text LabelChapter: \"Chapter 1\"", look);
        }

        [Fact]
        public void Job2_ChapterSelectTurnsOpensScreensAndPlays()
        {
            Start(1);
            Commands.Run("wait 2.1");
            Commands.Run("click Screen.ChapterSelect OnRotateRightButtonClick");
            Commands.Run("wait 1");
            Assert.Contains("text LabelChapter: \"Chapter 2\"", Look());
            Commands.Run("click Screen.ChapterSelect OnRotateLeftButtonClick");
            Commands.Run("wait 1");
            Assert.Contains("text LabelChapter: \"Chapter 1\"", Look());

            // A 300-pixel drag right on the cube turns it to chapter 2. The cube's local y angle
            // must then be 270 to one decimal place.
            var cube = Commands.Find("Cube").transform;
            Commands.Run("press Cube");
            Commands.Run("drag 300 0");
            Commands.Run("release");
            Commands.Run("wait 1");
            Assert.Equal(270f, cube.localEulerAngles.y, 1);
            Assert.Contains("text LabelChapter: \"Chapter 2\"", Look());

            // Play on chapter 2 stacks ComingSoon above ChapterSelect, with screens listed left to
            // right joined by ">", instead of starting gameplay.
            Commands.Run("press PlayButton");
            Commands.Run("release");
            Assert.Contains("screens: Screen.ChapterSelect > Screen.ComingSoon", Look());
            Commands.Run("click Screen.ComingSoon OnOKButtonClick");
            Commands.Run("click Screen.ChapterSelect OnSettingsButtonClicked");
            Assert.Contains("screens: Screen.ChapterSelect > Screen.Settings", Look());
            Commands.Run("click Screen.Settings OnBackButtonClicked");
            Commands.Run("click Screen.ChapterSelect OnFeedbackButtonClicked");
            Assert.StartsWith("mailto:", Application.OpenedURL);

            Commands.Run("press Cube");
            Commands.Run("drag -300 0");
            Commands.Run("release");
            Commands.Run("wait 1");
            Assert.Contains("text LabelChapter: \"Chapter 1\"", Look());
            // The level for chapter index 0 and the stored level index Y is fetched before Play.
            // Assert.Same then requires gameplay to hold that exact instance.
            var expected = Commands.Find("Screen.ChapterSelect").GetComponent<LevelConfigContainer>()
                .GetLevel(0, ScreenChapterSelect._usrStats.ChapterLevelIndex.Y);
            Commands.Run("press PlayButton");
            Commands.Run("release");
            Commands.Run("wait 1");
            Assert.Contains("state: StateGameplay", Look());
            Assert.Same(expected, ((StateGameplay)AppStateManager.Instance.GetState(typeof(StateGameplay))).LevelConfig);
        }
    }
}
