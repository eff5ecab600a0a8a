/*
 * Keeps a grid's size in step with two number controllers. When either value changes, the matching
 * Rows or Columns is copied to the grid and the whole grid is regenerated. The controllers must be
 * assigned before Awake subscribes to them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlLayoutManager : MonoBehaviour
{
    #region GameObjects

    public NumberController RowController;

    public NumberController CollumnController;

    public DynamicGridGenerator Grid;

    #endregion

    void Awake()
    {
        RowController.OnValueChanged += OnRowNumberChanged;
        CollumnController.OnValueChanged += OnColNumberChanged;
    }

    private void OnRowNumberChanged()
    {
        Grid.Rows = RowController.CurrentValue;
        Grid.RegenerateGrid();
    }

    private void OnColNumberChanged()
    {
        Grid.Columns = CollumnController.CurrentValue;
        Grid.RegenerateGrid();
    }
}
