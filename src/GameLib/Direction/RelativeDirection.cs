namespace GameLib.Direction
{
    /// <summary>
    /// Where a gesture is measured from; Center: the point where the pointer was pressed.
    /// </summary>
    public enum RelativeDirection
    {
        Center
    }
}
