/*
 * Starts the game's scenes with Program.Start and drives them with the text commands of
 * Commands.Run (wait, press, release, tap, click on a named object's method, look). It then checks
 * the dev tools by substring against the look report, against Time.timeScale and against captured
 * log output. Each test begins with a cleared player and, unless a folder is passed in, a new temp
 * data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 12-16 of shared/PLAYER.md (the dev tools) through the player's scenes and commands.
    public class DevJobsTests
    {
        /// <summary>
        /// The fresh folder keeps one test's saved layouts and baked files away from another's; the
        /// returned path lets Job14 restart on the same files.
        /// </summary>
        static string Start(int scene, string data = null)
        {
            Player.Clear();
            data = data ?? Path.Combine(Path.GetTempPath(), "dev-jobs-" + Guid.NewGuid().ToString("N"));
            Program.Start(scene, data);
            return data;
        }

        static string Run(string command) => Commands.Run(command);

        static string Look() => Commands.Run("look");

        // The messages logged while the action runs.
        static List<string> Logged(Action action)
        {
            var log = new List<string>();
            // Each entry is the log type, then the message: Debug.LogWarning("three") gives
            // "Warning: three".
            Application.LogCallback add = (m, s, t) => log.Add(t + ": " + m);
            Application.logMessageReceived += add;
            try { action(); }
            finally { Application.logMessageReceived -= add; }
            return log;
        }

        static void DevHUD()
        {
            Run("wait 2.2");
            Assert.Equal("", Run("click SimpleGUI PushScreen Screen.DevHUD"));
        }

        static void Play()
        {
            Run("press PlayButton");
            Run("release");
            Run("wait 2");
            Assert.Contains("state: StateGameplay", Look());
        }

        [Fact]
        public void Job12_DevHUDNavigatesAndItsControlsWork()
        {
            Start(1);
            DevHUD();
            // Left from DevHUD shows VersionHistory and two rights from there show
            // DevLayoutManager, so the pages run VersionHistory, DevHUD, DevLayoutManager.
            Run("click Footer OnButtonNavigateLeftClick");
            Assert.Contains("screens: Screen.ChapterSelect > Screen.VersionHistory", Look());
            Run("click Footer OnButtonNavigateRightClick");
            Run("click Footer OnButtonNavigateRightClick");
            Assert.Contains("screens: Screen.ChapterSelect > Screen.DevLayoutManager", Look());
            Run("click Footer OnButtonExitClick");
            Assert.Contains("screens: Screen.ChapterSelect > Screen.DevHUD", Look());

            // Each hit moves the toggle one state on: Off, Low, High, then back to Off.
            foreach (var state in new[] { "Low", "High", "Off" })
            {
                Run("click ToggleMulti OnHit");
                Assert.Contains("text ToggleState: \"" + state + "\"", Look());
            }
            Run("click SwitchButtonTimeScaler SwitchLeft");
            // One step left gives 0.5, and two steps right from there reach 2. Carriage returns
            // are removed so the two-line match works with either line ending.
            Assert.Contains("text TimeScaleValue: \"x0.5\"\ntext TimeScaleProgress: \"□■□□\"", Look().Replace("\r", ""));
            Assert.Equal(0.5f, Time.timeScale);
            Run("click SwitchButtonTimeScaler SwitchRight");
            Run("click SwitchButtonTimeScaler SwitchRight");
            Assert.Contains("text TimeScaleValue: \"x2\"", Look());
            Assert.Equal(2f, Time.timeScale);

            // The labels count entries by type, and they show no number when a type has none.
            Debug.Log("one");
            Debug.Log("two");
            Debug.LogWarning("three");
            var look = Look();
            Assert.Contains("text FilterLog: \"Logs (2)\"", look);
            Assert.Contains("text FilterWarning: \"Warnings (1)\"", look);
            Assert.Contains("text FilterError: \"Errors \"", look);

            // The toggle is set first, and then the options handler carries its value into
            // PatternProvider.
            Run("click ToggleJsonOptimization set_isOn true");
            Run("click PatternProviderOptions OnToggleJsonOptimization");
            Assert.True(PatternProvider.Instance.LoadPatternsMetaDataFromJson);
            Run("click ToggleJsonOptimization set_isOn false");
            Run("click PatternProviderOptions OnToggleJsonOptimization");
            Assert.False(PatternProvider.Instance.LoadPatternsMetaDataFromJson);

            // In a level: the pattern and session texts follow the game; restart and win.
            Run("click SimpleGUI PopScreen");
            Play();
            Run("click SimpleGUI PushScreen Screen.DevHUD");
            Run("wait 0.5");
            look = Look();
            // Carriage returns are dropped so that the pattern on the line after "Current pos:"
            // matches.
            Assert.Contains("text TextCurrentPattern: \"Current pos:\np:Bed:0000", look.Replace("\r", ""));
            Assert.Contains("text TextCurrentSessionStat: \"SessionStat: {", look);
            // Kept to show that the restart builds a new GameProcessor instead of reusing the
            // running one.
            var game = GameProcessor.Instance;
            Run("click ButtonLevelRestart OnHit");
            Run("wait 1");
            Assert.NotSame(game, GameProcessor.Instance);
            Assert.Contains("state: StateGameplay", Look());
            Run("click Screen.HUD OnPauseButtonTap");
            Run("wait 0.5");
            // Pause sets the scale to 0. After resuming it is back at 2, the dev scale chosen
            // earlier, which outlived the restart.
            Assert.Equal(0f, Time.timeScale);
            Run("click Screen.Pause OnResumeButtonClick");
            Run("click SimpleGUI PushScreen Screen.DevHUD");
            Run("wait 0.5");
            Assert.Equal(2f, Time.timeScale);
            Run("click ButtonWinLevel OnButtonClick");
            Run("wait 0.5");
            Assert.Contains("> Screen.DevHUD > Screen.Won", Look());
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void Job13_LayoutEditorBuildsSavesAndLoadsIntoDevHUD()
        {
            Start(1);
            DevHUD();
            Run("click Footer OnButtonNavigateRightClick");
            // A new editor grid has 4 cells, and the #n suffix picks one of several objects with
            // the same name.
            Assert.Equal(4, Look().Split('\n').Count(l => l.StartsWith("image Cell(Clone)")));
            Run("click LayoutPanel OnClick Cell(Clone)#3");
            Assert.True(Commands.Find("Cell(Clone)#3").GetComponent<GridCell>().Selection.activeSelf);
            Assert.False(Commands.Find("Cell(Clone)#1").GetComponent<GridCell>().Selection.activeSelf);
            // One right click on each counter grows the grid to 3 by 3, which gives 9 cells.
            Run("click RowCounter OnRightClick");
            Run("click ColumnCounter OnRightClick");
            var look = Look();
            Assert.Contains("text RowCounter: \"3\"", look);
            Assert.Equal(9, look.Split('\n').Count(l => l.StartsWith("image Cell(Clone)")));
            Run("click LayoutPanel OnClick Cell(Clone)");
            Assert.Contains("image Selection", Look());
            Run("click ControlMenuItem(Clone) OnClick");
            Assert.Contains("text ButtonLevelRestart(Clone): \"Restart level\"", Look());

            // The 3 by 3 layout is saved and a row is then removed without saving, so Load must
            // bring back all 9 cells and the placed button.
            Run("click LayoutSaveLoad Save");
            Run("click RowCounter OnLeftClick");
            // Fetched before Load, inactive children included, because the loaded layout replaces
            // this log view and the last check needs the old one.
            var logView = GameGUI.Dev.ScreenDevHUD.Instance.GetComponentsInChildren<GameGUI.Dev.ScreenLog>(true).Single();
            Run("click LayoutSaveLoad Load");
            look = Look();
            Assert.Equal(9, look.Split('\n').Count(l => l.StartsWith("image Cell(Clone)")));
            Assert.Contains("text ButtonLevelRestart(Clone)", look);
            Run("click Footer OnButtonExitClick");
            look = Look();
            Assert.Contains("screens: Screen.ChapterSelect > Screen.DevHUD", look);
            Assert.Contains("text ButtonLevelRestart(Clone): \"Restart level\"", look);
            // ToggleMulti is gone from the HUD, which now shows the loaded layout.
            Assert.DoesNotContain("ToggleMulti", look);
            Assert.Equal(8, Commands.Find("ControlsGrid").GetComponentsInChildren<SlotPlaceholder>().Length);
            // The log view the loaded layout replaced has stopped counting (its Deinit ran).
            Debug.Log("after the log view went");
            Assert.DoesNotContain("after the log view went", logView.Text.text);

            // A grid that is not square (3 columns, 2 rows): ButtonWinLevel saved at column 2 of row 1 loads there, in the editor and the HUD.
            Run("click SimpleGUI PushScreen Screen.DevLayoutManager");
            Run("click RowCounter OnLeftClick");
            Run("click RowCounter OnRightClick");
            var panel = LayoutPanel.Instance;
            // Cells[5] is the last of six cells. With three per row it sits at row 1, column 2 (5
            // = 1 * 3 + 2), which is where the check below expects it after Load.
            panel.OnClick(panel.Grid.Cells[5].GetComponent<GridCell>());
            panel.OnControlItemChoose("ButtonWinLevel");
            Run("click LayoutSaveLoad Save");
            Run("click RowCounter OnRightClick");
            Run("click LayoutSaveLoad Load");
            Assert.Equal(6, panel.Grid.Cells.Count);
            Assert.Equal(new GameLib.Vector2i(2, 1), panel.Grid.Cells.Single(c => c.GetComponent<GridCell>().ControlName == "ButtonWinLevel").GetComponent<GridCell>().GetPosition());
            var rows = GameGUI.Dev.ScreenDevHUD.Instance.ControlsGrid.VerticalLayoutGroupRoot;
            // The HUD builds one row per saved row with three children each, and the button is the
            // third child of the second row.
            Assert.Equal(new[] { 3, 3 }, rows.Cast<Transform>().Select(r => r.childCount));
            Assert.Equal("ButtonWinLevel(Clone)", rows.GetChild(1).GetChild(2).name);
        }

        [Fact]
        public void Job14_BakedPatternMetadataIsReadFromJson()
        {
            var data = Start(1);
            Run("wait 2.2");
            // Baking writes 15 metadata files into the data folder, Start.json among them.
            Run("click PatternProvider BakeAllPatternData");
            var files = Directory.GetFiles(data, "*.json");
            Assert.Equal(15, files.Length);
            Assert.Contains("\"Metas\":[{\"Name\":", File.ReadAllText(Path.Combine(data, "Start.json")));
            // Resources paths take '/' only.
            Assert.Contains("\"Dir\":\"Patterns/Start\"", File.ReadAllText(Path.Combine(data, "Start.json")));

            // The baked files move to Resources/PatJson under the same folder before the game
            // restarts on it with JSON loading on.
            var json = Directory.CreateDirectory(Path.Combine(data, "Resources", "PatJson")).FullName;
            foreach (var f in files) File.Move(f, Path.Combine(json, Path.GetFileName(f)));
            Start(1, data);
            DevHUD();
            Run("click ToggleJsonOptimization set_isOn true");
            Run("click PatternProviderOptions OnToggleJsonOptimization");
            // A directory with no baked file has no patterns, now and at the next lookup.
            Assert.Empty(PatternProvider.Instance.GetFiltered("Unbaked", "").Concat(PatternProvider.Instance.GetFiltered("Unbaked", "")));
            Run("click SimpleGUI PopScreen");
            // Entering a level must load Start and Patterns01 from JSON and log no error.
            var log = Logged(Play);
            Assert.Contains("Log: loading patterns from json: Start", log);
            Assert.Contains("Log: loading patterns from json: Patterns01", log);
            Assert.DoesNotContain(log, l => l.StartsWith("Error"));
        }

        [Fact]
        public void Job15_PreviewGeneratesTheLevelChunkByChunkAndMovesTheCamera()
        {
            Start(2);
            Run("wait 0.1");
            // At 0.1 s the preview is still generating. After 10 s it shows the WASD help and has
            // built three chunks.
            Assert.Contains("gui: Generating Level...", Look());
            Run("wait 10");
            Assert.Contains("gui: Use WASD", Look());
            var chunks = Commands.Find("Simulated Level").GetComponentsInChildren<ChunkPreview>();
            Assert.Equal(3, chunks.Length);
            // isInit is private, so it is read by reflection.
            var isInit = typeof(ChunkPreview).GetField("isInit", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.All(chunks, c => Assert.True((bool)isInit.GetValue(c) && c.transform.childCount > 0));

            var cam = Commands.Find("PreviewCamera").transform;
            var p = cam.position;
            // A full horizontal axis held for one second must move the camera more than 4 units
            // along its own right. The axis is zeroed straight after so the camera stops.
            Input.SetAxis("Horizontal", 1f);
            Run("wait 1");
            Input.SetAxis("Horizontal", 0f);
            Assert.True(Vector3.Dot(cam.position - p, cam.right) > 4f);
            p = cam.position;
            Run("tap");
            Assert.True(Vector3.Dot(cam.position - p, cam.forward) > 0f);
        }

        [Fact]
        public void Job16_ParsersPrintTokensPostfixValueAndFilteredChildren()
        {
            Start(3);
            var log = Logged(() => Run("wait 0.1"));
            // The postfix tokens after the dashed line are 3 4 + 2 * 8 4 / -, which is (3 + 4) * 2
            // - 8 / 4 = 14 - 2 = 12.
            int dash = log.IndexOf("Log: -----");
            Assert.Equal("Log: Parenthesis: (", log[0]);
            Assert.Equal("Log: Number: 3 Log: Number: 4 Log: Operator: + Log: Number: 2 Log: Operator: * Log: Number: 8 Log: Number: 4 Log: Operator: / Log: Operator: -",
                string.Join(" ", log.Skip(dash + 1).Take(9)));
            Assert.Contains("Log: Result is on stack Number: 12", log);
            // Splitting "Log: Object NAME ..." on spaces puts the name at index 2.
            var listed = log.Where(l => l.StartsWith("Log: Object ")).Select(l => l.Split(' ')[2]).ToArray();
            Assert.Equal(new[] { "Straight", "TurnLeft", "Untagged" }, listed);
        }
    }
}
