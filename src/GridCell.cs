using GameLib;
using UnityEngine;

/// <summary>
/// A cell of the layout editor's grid: can be selected and holds one control, shown by name.
/// </summary>
public class GridCell : MonoBehaviour, IGridCell
{
    /// <summary> Where the control prefabs are found by name </summary>
    public ResourcesHelper.PrefabHolder ControlPrefabs;
    /// <summary> Shown while the cell is selected </summary>
    public GameObject Selection;

    /// <summary> Name of the control in this cell, null when empty </summary>
    public string ControlName { get; private set; }

    Vector2i _coordInGrid;
    GameObject _control;

    public Vector2i GetPosition()
    {
        return _coordInGrid;
    }

    public void SetPosition(Vector2i coord)
    {
        _coordInGrid = coord;
    }

    public void Select(bool isSelected)
    {
        Selection.SetActive(isSelected);
    }

    /// <summary> Replaces the shown control by an instance of the named prefab </summary>
    public void SetControl(string controlName)
    {
        if (_control != null)
        {
            Destroy(_control);
        }

        ControlName = controlName;
        _control = Instantiate(ControlPrefabs.GetPrefab(controlName));
        _control.transform.SetParent(transform);
        _control.transform.localScale = Vector3.one;
    }
}
