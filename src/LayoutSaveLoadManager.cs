using System;
using System.Collections.Generic;
using GameGUI.Dev;
using GameLib;
using UnityEngine;

/// <summary>
/// Saves the layout panel's grid into PlayerPrefs as JSON, and loads it back into the layout
/// panel and the dev HUD.
/// </summary>
public class LayoutSaveLoadManager : MonoBehaviour
{
    [Serializable]
    public class LayoutSaveData
    {
        /// <summary> X is columns, Y is rows </summary>
        public Vector2i Size;
        public List<Slot> Slots = new List<Slot>();
    }

    [Serializable]
    public struct Slot
    {
        public Vector2i Coord;
        public string name;
    }

    public string PrefsKey = "DevLayout";

    /// <summary> Button callback: keeps the cells that hold a control </summary>
    public void Save()
    {
        var grid = LayoutPanel.Instance.Grid;
        var data = new LayoutSaveData { Size = new Vector2i(grid.Columns, grid.Rows) };
        foreach (var cellObj in grid.Cells)
        {
            var cell = cellObj.GetComponent<GridCell>();
            if (!string.IsNullOrEmpty(cell.ControlName))
            {
                data.Slots.Add(new Slot { Coord = cell.GetPosition(), name = cell.ControlName });
            }
        }

        PlayerPrefs.SetString(PrefsKey, JsonUtility.ToJson(data));
        PlayerPrefs.Save();
    }

    /// <summary> Button callback: nothing happens when no layout was saved </summary>
    public void Load()
    {
        var json = PlayerPrefs.GetString(PrefsKey);
        if (string.IsNullOrEmpty(json)) return;

        var data = JsonUtility.FromJson<LayoutSaveData>(json);
        LayoutPanel.Instance.Load(data);
        // The dev HUD sets Instance in its Start, so it is unset until it was first shown.
        if (ScreenDevHUD.Instance != null)
        {
            ScreenDevHUD.Instance.SetLayout(data);
        }
    }
}
