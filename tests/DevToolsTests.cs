using System.Collections.Generic;
using GameGUI.Dev;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DevToolsTests
    {
        static T Make<T>(string name, bool active = true) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(active);
            return go.AddComponent<T>();
        }

        static GridCell Cell(DynamicGridGenerator grid, int x, int y)
        {
            return grid.Cells.Find(c => c.GetComponent<GridCell>().GetPosition() == new GameLib.Vector2i(x, y)).GetComponent<GridCell>();
        }

        [Fact]
        public void DevToolsSavedLayoutLoadsIntoEditorAndHUD()
        {
            Player.Clear();
            Make<Camera>("Camera").gameObject.tag = "MainCamera";
            var row = Player.Prefab(new GameObject("Row")).AddComponent<HorizontalLayoutGroup>();
            var hudGrid = Make<DynamicGridGeneratorCustom>("ControlsGrid");
            hudGrid.HorizontalLayoutGroup = row;
            hudGrid.VerticalLayoutGroupRoot = hudGrid.transform;
            var holder = hudGrid.gameObject.AddComponent<ResourcesHelper.PrefabHolder>();
            holder.Prefabs = new List<GameObject>();
            foreach (var n in new[] { "SlotPlaceholder", "ButtonA", "ButtonB" })
                holder.Prefabs.Add(Player.Prefab(new GameObject(n)));
            holder.Prefabs[0].AddComponent<SlotPlaceholder>();

            var cell = new GameObject("Cell").AddComponent<GridCell>();
            cell.ControlPrefabs = holder;
            cell.Selection = new GameObject("Selection");
            cell.Selection.transform.SetParent(cell.transform);
            Player.Prefab(cell.gameObject);

            // The layout editor: a 3 x 2 grid, (1, 1) gets ButtonA, (2, 0) ButtonB.
            var panelObj = new GameObject("LayoutPanel");
            panelObj.SetActive(false);
            var grid = panelObj.AddComponent<DynamicGridGenerator>();
            grid.HorizontalLayoutGroup = row;
            grid.VerticalLayoutGroupRoot = panelObj.transform;
            grid.CellPrefab = cell.gameObject;
            grid.Columns = 3;
            grid.Rows = 2;
            panelObj.AddComponent<AspectRatioFitter>();
            var panel = panelObj.AddComponent<LayoutPanel>();
            panelObj.SetActive(true);
            grid.RegenerateGrid();
            panel.OnClick(Cell(grid, 1, 1));
            panel.OnControlItemChoose("ButtonA");
            panel.OnClick(Cell(grid, 2, 0));
            panel.OnControlItemChoose("ButtonB");
            Assert.True(Cell(grid, 2, 0).Selection.activeSelf);
            Assert.False(Cell(grid, 1, 1).Selection.activeSelf);

            var hud = Make<ScreenDevHUD>("Screen.DevHUD", false);
            hud.ControlsGrid = hudGrid;
            ScreenDevHUD.Instance = hud;
            var manager = Make<LayoutSaveLoadManager>("SaveLoad");
            manager.PrefsKey = "DevToolsTestLayout";
            manager.Save();
            grid.Rows = 1;
            grid.RegenerateGrid();
            manager.Load();
            Player.Frame(0.1f);

            Assert.Equal(6, grid.Cells.Count);
            Assert.Equal("ButtonA", Cell(grid, 1, 1).ControlName);
            Assert.Equal("ButtonB", Cell(grid, 2, 0).ControlName);
            Assert.Null(Cell(grid, 0, 0).ControlName);
            Assert.Equal("ButtonA(Clone)", Cell(grid, 1, 1).transform.GetChild(1).name);

            var root = hudGrid.VerticalLayoutGroupRoot;
            Assert.Equal(2, root.childCount);
            for (int y = 0; y < 2; y++)
                for (int x = 0; x < 3; x++)
                {
                    var name = x == 1 && y == 1 ? "ButtonA" : x == 2 && y == 0 ? "ButtonB" : "SlotPlaceholder";
                    var obj = root.GetChild(y).GetChild(x);
                    Assert.Equal(name + "(Clone)", obj.name);
                    if (name == "SlotPlaceholder")
                        Assert.Equal(new GameLib.Vector2i(x, y), obj.GetComponent<SlotPlaceholder>().GetPosition());
                }
        }

        static LogFilterButton Button(LogType type, string baseText)
        {
            var b = Make<LogFilterButton>(type + "Filter", false);
            b.LogType = type;
            b.BaseText = baseText;
            b.Text = b.gameObject.AddComponent<Text>();
            return b;
        }

        [Fact]
        public void DevToolsLogViewCountsPerType()
        {
            Player.Clear();
            var log = Make<ScreenLog>("ScreenLog");
            log.Text = log.gameObject.AddComponent<Text>();
            log.FilterButtons = new[] { Button(LogType.Log, "Logs ({0})"), Button(LogType.Warning, "Warnings ({0})"), Button(LogType.Error, "Errors ({0})") };
            var activator = Make<LogViewActivator>("LogViewActivator", false);
            activator.ScreenLog = log;
            activator.gameObject.SetActive(true);

            Debug.Log("one");
            Debug.Log("two");
            Debug.LogError("three");
            Assert.Equal("Logs (2)", log.FilterButtons[0].Text.text);
            Assert.Equal("Errors (1)", log.FilterButtons[2].Text.text);
            Assert.Contains("[Error] three", log.Text.text);

            Object.Destroy(activator.gameObject);
            Player.Frame(0.1f);
            Debug.LogWarning("after");
            Assert.Equal("Logs (2)", log.FilterButtons[0].Text.text);
            Assert.DoesNotContain("after", log.Text.text);
        }
    }
}
