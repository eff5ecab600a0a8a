using UnityEngine;

namespace GameGUI.Dev
{
    /// <summary>
    /// Class for main dev HUD screen
    /// </summary>
    public class ScreenDevHUD : GUIScreenBase
    {
        /// <summary> Grid with controls</summary>
        public DynamicGridGeneratorCustom ControlsGrid;

        /// <summary>
        /// Looked up on the SimpleGui object in Start; Instance is also unset before Start runs.
        /// </summary>
        private FooterNavigationList _navigation;

        public static ScreenDevHUD Instance;

        public void Start()
        {
            _navigation = SimpleGui.GetComponent<FooterNavigationList>();
            Instance = this;
        }

        /// <summary>
        /// Callback for DEV or GAME buttoon tap
        /// </summary>
        public void OnDevButtonTap()
        {
            // The current screen is read before the pop, then pushed back by its name.
            var curScreen = _navigation.GetCurrentScreen();
            SimpleGui.PopScreen();
            SimpleGui.PushScreen(curScreen.name, true);
        }

        /// <summary>
        /// Sets the grid from SaveLoad manager.
        /// Used when a new layout is loaded.
        /// </summary>
        /// <param name="layoutSaveData">The layout save data.</param>
        public void SetLayout(LayoutSaveLoadManager.LayoutSaveData layoutSaveData)
        {
            // The layout's size is applied before regeneration; X becomes columns and Y becomes
            // rows.
            ControlsGrid.Columns = layoutSaveData.Size.X;
            ControlsGrid.Rows = layoutSaveData.Size.Y;
            ControlsGrid.RegenerateGrid(layoutSaveData);
        }
    }
}
