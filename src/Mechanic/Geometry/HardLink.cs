using UnityEngine;

namespace Mechanic.Geometry
{
    /// <summary>
    /// Maps each of the four ObjectDirection values to an inspector-assigned Surface4.
    /// </summary>
    public class HardLink : MonoBehaviour
    {
        public Surface4 Forward;
        public Surface4 Backward;
        public Surface4 Left;
        public Surface4 Right;

        public Surface4 GetSurface(Mechanic.Block.Directions.ObjectDirection dir) {
            if (dir == Mechanic.Block.Directions.ObjectDirection.Forward)
                return Forward;
            if (dir == Mechanic.Block.Directions.ObjectDirection.Backward)
                return Backward;
            if (dir == Mechanic.Block.Directions.ObjectDirection.Left)
                return Left;
            if (dir == Mechanic.Block.Directions.ObjectDirection.Right)
                return Right;
            // Any other direction returns null, as does an unassigned slot above.
            return null;
        }
    }
}
