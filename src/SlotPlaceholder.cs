using UnityEngine;

/// <inheritdoc />
/// <summary>
/// This script is a placeholder for a "shop item button"
/// (compare to "ControlItem" that is for ability placeholder)
/// </summary>
public class SlotPlaceholder : MonoBehaviour, IGridCell
{
    GameLib.Vector2i _coordInGrid;

    /// <summary>
    /// Returns the coordinate last given to SetPosition.
    /// </summary>
    public GameLib.Vector2i GetPosition()
    {
        return _coordInGrid;
    }

    public void SetPosition(GameLib.Vector2i coord)
    {
        _coordInGrid = coord;
    }
}
