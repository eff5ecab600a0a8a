// The dev screens of the game scene: Screen.DevHUD (its controls grid), Screen.DevLayoutManager (the
// layout editor) and Screen.VersionHistory, each with a NavigatorFooting, listed in the FooterNavigationList.
using System.Linq;
using GameGUI;
using GameGUI.Dev;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class DevContent
    {
        public static void Screens(SimpleGUI gui)
        {
            var g = gui.transform;
            // One row prefab serves both grids. It is built as a root, and Build.Prefab then takes
            // it out of the roots that Wake would activate.
            var row = Build.Ui("Row", null).AddComponent<HorizontalLayoutGroup>();
            Build.Prefab(row.gameObject);

            // The Dev HUD: its grid holds the control prefabs by name and, as saved in the scene, the
            // controls two by row.
            var hud = Screen<ScreenDevHUD>("Screen.DevHUD", g, "Dev HUD");
            var grid = Build.Ui("ControlsGrid", hud.transform).AddComponent<DynamicGridGeneratorCustom>();
            var holder = grid.gameObject.AddComponent<ResourcesHelper.PrefabHolder>();
            // Index 0 is the SlotPlaceholder, followed by the eight dev controls, nine prefabs in
            // all.
            holder.Prefabs = Controls().ToList();
            grid.ControlPrefabs = holder;
            grid.HorizontalLayoutGroup = row;
            grid.VerticalLayoutGroupRoot = Build.Ui("Rows", grid.transform).transform;
            grid.Columns = 2;
            // Integer division: 9 / 2 = 4 rows, which matches the eight controls laid out two by
            // row.
            grid.Rows = holder.Prefabs.Count / 2;
            HorizontalLayoutGroup line = null;
            // Skip(1) leaves out the SlotPlaceholder, so only the eight real controls fill cells.
            foreach (var prefab in holder.Prefabs.Skip(1))
            {
                // A new row starts whenever the cell count is even (0, 2, 4, 6). `line` is
                // therefore set before the first control is placed.
                if (grid.Cells.Count % 2 == 0) line = Object.Instantiate(row, grid.VerticalLayoutGroupRoot);
                var control = Object.Instantiate(prefab, line.transform);
                // Instantiate appends "(Clone)" to the name; restoring the prefab's name keeps the
                // control findable by it.
                control.name = prefab.name;
                grid.Cells.Add(control);
            }
            hud.ControlsGrid = grid;

            // The layout editor: cells picked and given a control from the menu, saved and loaded.
            var editor = Screen<ScreenDevLayoutManager>("Screen.DevLayoutManager", g, "Layout editor").transform;
            var panel = Build.Ui("LayoutPanel", editor);
            var cells = panel.AddComponent<DynamicGridGenerator>();
            panel.AddComponent<AspectRatioFitter>();
            panel.AddComponent<LayoutPanel>();
            cells.HorizontalLayoutGroup = row;
            cells.VerticalLayoutGroupRoot = Build.Ui("Rows", panel.transform).transform;
            // Built as a root and turned into a prefab, like the other templates, with its
            // Selection child hidden until the cell is picked.
            var cell = Build.Image("Cell", null).gameObject.AddComponent<GridCell>();
            cell.ControlPrefabs = holder;
            cell.Selection = Build.Image("Selection", cell.transform).gameObject;
            cell.Selection.SetActive(false);
            cells.CellPrefab = Build.Prefab(cell.gameObject);
            cells.Rows = 2;
            cells.Columns = 2;
            // Saved in the scene with its cells as built for Rows x Columns.
            cells.RegenerateGrid();
            var layout = Build.Add<ControlLayoutManager>("ControlLayoutManager", editor);
            layout.Grid = cells;
            // The counters start at the grid's 2 x 2 and can be set from 1 to 6.
            layout.RowController = Counter("RowCounter", editor, cells.Rows);
            layout.CollumnController = Counter("ColumnCounter", editor, cells.Columns);
            var menu = Build.Ui("BlockControls", editor).AddComponent<BlockControls>();
            menu.Content = Build.Ui("Content", menu.transform).transform;
            var group = Build.Ui("Group", null);
            Build.Text("TextGroupCaption", group.transform);
            // Build.Ui has already added a RectTransform, so the group's transform is a
            // RectTransform and the cast holds.
            menu.GroupPrefab = (RectTransform)Build.Prefab(group).transform;
            var item = Build.Ui("ControlMenuItem", null).AddComponent<ControlMenuItem>();
            item.Text = Build.Text("Text", item.transform);
            menu.ItemPrefab = Build.Prefab(item.gameObject);
            menu.Groups = new[]
            {
                new BlockControls.Group { Name = "Game", AvailableControls = holder.Prefabs.Skip(1).Take(4).ToArray() },
                new BlockControls.Group { Name = "Info", AvailableControls = holder.Prefabs.Skip(5).ToArray() },
            };
            Build.Go("LayoutSaveLoad", editor, typeof(LayoutSaveLoadManager));

            var history = Screen<ScreenVersionHistory>("Screen.VersionHistory", g, "Version history");
            Build.Text("History", history.transform, "0.3 dev HUD layouts, baked pattern metadata\n0.2 checkpoints, pickups\n0.1 first walk");

            // Footer navigation walks these in this order. The gui object must already carry a
            // FooterNavigationList, and the editor's screen component is fetched as its
            // GUIScreenBase.
            gui.GetComponent<FooterNavigationList>().NavigationList = new GUIScreenBase[] { hud, editor.GetComponent<GUIScreenBase>(), history };
        }

        // A dev screen with its title and its footer (left, right, exit).
        static T Screen<T>(string name, Transform gui, string title) where T : Component
        {
            // Build.Screen leaves the screen inactive, so its title and footer wake only when it
            // is shown.
            var s = Build.Screen<T>(name, gui);
            Build.Text("Title", s.transform, title);
            Build.Ui("Footer", s.transform).AddComponent<NavigatorFooting>();
            return s;
        }

        static NumberController Counter(string name, Transform parent, int value)
        {
            var n = Build.Text(name, parent).gameObject.AddComponent<NumberController>();
            n.Text = n.GetComponent<Text>();
            // Same 1 to 6 range for rows and columns.
            n.From = 1;
            n.To = 6;
            n.CurrentValue = value;
            return n;
        }

        // The SlotPlaceholder prefab first, then the dev controls, each named as the control.
        static GameObject[] Controls()
        {
            // Every control is built as a root and stays inactive; the Build.Prefab call at the
            // end removes each one from the wake list.
            var slot = Build.Ui("SlotPlaceholder", null);
            slot.AddComponent<SlotPlaceholder>();
            var restart = Build.Text("ButtonLevelRestart", null, "Restart level").gameObject;
            restart.AddComponent<ButtonLevelRestart>();
            var win = Build.Text("ButtonWinLevel", null, "Win level").gameObject;
            win.AddComponent<ButtonWinLevel>();

            var toggle = Build.Ui("ToggleMulti", null).AddComponent<ToggleMulti>();
            toggle.ToggleText = Build.Text("ToggleText", toggle.transform);
            toggle.States = new[] { "Off", "Low", "High" }.Select(s => Build.Text("ToggleState", toggle.transform, s).transform).ToArray();
            // Only the first state ("Off") starts visible.
            toggle.States[1].gameObject.SetActive(false);
            toggle.States[2].gameObject.SetActive(false);

            var scaler = Build.Ui("SwitchButtonTimeScaler", null).AddComponent<SwitchButtonTimeScaler>();
            scaler.Options = new[] { "x0.25", "x0.5", "x1", "x2" };
            // Options and TimeScales run in parallel; Position 2 picks "x1", a time scale of 1.
            scaler.TimeScales = new[] { 0.25f, 0.5f, 1f, 2f };
            scaler.Position = 2;
            scaler.TextCaption = Build.Text("TimeScaleCaption", scaler.transform, "Time scale");
            scaler.TextValues = Build.Text("TimeScaleValue", scaler.transform);
            scaler.TextProgress = Build.Text("TimeScaleProgress", scaler.transform);

            var pattern = Build.Text("TextCurrentPattern", null).gameObject.AddComponent<TextCurrentPattern>();
            pattern.UpdateT = BaseDbgText.UpdateType.EachFrame;
            var stat = Build.Text("TextCurrentSessionStat", null).gameObject;
            stat.AddComponent<TextCurrentSessionStat>();

            var options = Build.Ui("PatternProviderOptions", null).AddComponent<PatternProviderOptions>();
            options.ToggleJsonOptimization = Build.Ui("ToggleJsonOptimization", options.transform).AddComponent<Toggle>();
            options.ToggleLoadingMethod = Build.Ui("ToggleLoadingMethod", options.transform).AddComponent<Toggle>();
            Build.Text("Caption", options.transform, "Pattern metadata from JSON");

            var log = Build.Ui("LogView", null);
            var screenLog = Build.Ui("ScreenLog", log.transform).AddComponent<ScreenLog>();
            screenLog.Text = Build.Text("LogText", screenLog.transform);
            screenLog.FilterButtons = new[] { LogType.Log, LogType.Warning, LogType.Error, LogType.Exception }.Select(t =>
            {
                var b = Build.Text("Filter" + t, screenLog.transform).gameObject.AddComponent<LogFilterButton>();
                b.Text = b.GetComponent<Text>();
                b.LogType = t;
                // Gives texts such as "Warnings ({0})", one for each of the four log types.
                b.BaseText = t + "s ({0})";
                return b;
            }).ToArray();
            log.AddComponent<LogViewActivator>().ScreenLog = screenLog;

            // The order of this array matters: the grid and the menu groups pick controls by index
            // from it.
            return new[] { slot, restart, win, toggle.gameObject, scaler.gameObject, pattern.gameObject, stat, options.gameObject, log }.Select(Build.Prefab).ToArray();
        }
    }
}
