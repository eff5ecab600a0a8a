/*
 * Rebuilds the grid from saved layout data. It clears the existing cells, then instantiates one
 * horizontal row under the vertical root for each row. It fills each column with the prefab named
 * by the saved slot at that coordinate.
 */
using System.Linq;
using UnityEngine;

public class DynamicGridGeneratorCustom : DynamicGridGenerator
{
    public ResourcesHelper.PrefabHolder ControlPrefabs;

    public void RegenerateGrid(LayoutSaveLoadManager.LayoutSaveData layoutSaveData)
    {
        ClearGrid();

        ControlPrefabs = GetComponent<ResourcesHelper.PrefabHolder>();

        for (int rowIndex = 0; rowIndex < Rows; rowIndex++)
        {
            var row = Instantiate(HorizontalLayoutGroup);
            row.transform.SetParent(VerticalLayoutGroupRoot);
            // Resets the scale after reparenting so the row keeps unit local scale under its new
            // parent.
            row.transform.localScale = Vector3.one;

            for (int colIndex = 0; colIndex < Columns; colIndex++)
            {
                // Coordinates are (column, row), so X is the column and Y is the row.
                var slot = layoutSaveData.Slots.FirstOrDefault(s => s.Coord == new GameLib.Vector2i(colIndex, rowIndex));
                // Falls back to the SlotPlaceholder prefab when the matching slot has no name.
                var controlName = "SlotPlaceholder";
                if (!string.IsNullOrEmpty(slot.name)) {
                    controlName = slot.name;
                }

                var prefab = ControlPrefabs.GetPrefab(controlName);
                CreateCell(row, prefab, colIndex, rowIndex);
            }
        }
    }
}
