using System.Collections.Generic;
using GameLib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a grid of Rows x Columns cells: one row prefab instance per row under the root, the
/// cells inside the rows.
/// </summary>
public class DynamicGridGenerator : MonoBehaviour
{
    public int Rows;
    public int Columns;

    /// <summary> Prefab of one row </summary>
    public HorizontalLayoutGroup HorizontalLayoutGroup;
    /// <summary> Parent of the rows </summary>
    public Transform VerticalLayoutGroupRoot;
    public GameObject CellPrefab;

    /// <summary> The cell objects, row by row </summary>
    public List<GameObject> Cells = new List<GameObject>();

    public void ClearGrid()
    {
        for (int i = VerticalLayoutGroupRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(VerticalLayoutGroupRoot.GetChild(i).gameObject);
        }
        Cells.Clear();
    }

    public void RegenerateGrid()
    {
        ClearGrid();

        for (int rowIndex = 0; rowIndex < Rows; rowIndex++)
        {
            var row = Instantiate(HorizontalLayoutGroup);
            row.transform.SetParent(VerticalLayoutGroupRoot);
            row.transform.localScale = Vector3.one;

            for (int colIndex = 0; colIndex < Columns; colIndex++)
            {
                CreateCell(row, CellPrefab, colIndex, rowIndex);
            }
        }
    }

    /// <summary>
    /// Places an instance of the prefab at the end of the row; its IGridCell, if any, gets the
    /// position (column, row).
    /// </summary>
    protected void CreateCell(HorizontalLayoutGroup row, GameObject prefab, int column, int rowIndex)
    {
        var cell = Instantiate(prefab);
        cell.transform.SetParent(row.transform);
        cell.transform.localScale = Vector3.one;

        var gridCell = cell.GetComponent<IGridCell>();
        if (gridCell != null)
        {
            gridCell.SetPosition(new Vector2i(column, rowIndex));
        }

        Cells.Add(cell);
    }
}
