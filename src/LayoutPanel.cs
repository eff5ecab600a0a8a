using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <inheritdoc />
/// <summary>
/// Logic for displaying cells, making layouts and loading control items
/// </summary>
public class LayoutPanel : MonoBehaviour
{
    public DynamicGridGenerator Grid { get; set; }
    /// <summary>
    /// The last panel to wake is the one reached through Instance.
    /// </summary>
    public static LayoutPanel Instance;

    AspectRatioFitter _aspectRatioFitter;
    GridCell _currentSelected;

    // Sets cell size with respect to current camera aspect ratio
    // E.g. from Inspector you define 5 columns and 10 rows
    // Then at runtime it will be adjusted to the aspect of the device
    public void Awake()
    {
        Instance = this;

        Grid = GetComponent<DynamicGridGenerator>();
        _aspectRatioFitter = GetComponent<AspectRatioFitter>();
        // Applies the camera aspect once at Awake. Later aspect changes are not followed.
        _aspectRatioFitter.aspectRatio = Camera.main.aspect;
    }

    // On cell button click
    public void OnClick(GridCell cell)
    {
        // Compares by grid position, so exactly the clicked cell is selected and all others are
        // deselected.
        foreach (var otherCellObj in Grid.Cells)
        {
            var cellComponent = otherCellObj.GetComponent<GridCell>();
            var isSelected = cell.GetPosition() == cellComponent.GetPosition();
            cellComponent.Select(isSelected);


            if (isSelected) {
                _currentSelected = cellComponent;
            }

        }
    }

    // Instantiate and place in slot a corresponding control item
    public void OnControlItemChoose(string controlName)
    {
        Debug.Log("Control item click: " + controlName);
        // Acts on the cell remembered by the last OnClick.
        _currentSelected.SetControl(controlName);
    }

    public void Load(LayoutSaveLoadManager.LayoutSaveData layoutSaveData)
    {
       // Size X is the column count and Size Y is the row count.
       Grid.Columns = layoutSaveData.Size.X;
       Grid.Rows = layoutSaveData.Size.Y;
       Grid.RegenerateGrid();

       // Every saved slot coordinate must fall inside Size, or no cell matches it.
       foreach (var slot in layoutSaveData.Slots) {
           var slotObj = Grid.Cells.FirstOrDefault(gr => gr.GetComponent<GridCell>().GetPosition() == slot.Coord);
           slotObj.GetComponent<GridCell>().SetControl(slot.name);
       }
    }
}
