/*
 * Interface for grid objects whose position is read and set as a Vector2i.
 */
using GameLib;

interface IGridCell {
    Vector2i GetPosition();
    void SetPosition(Vector2i coord);
}
