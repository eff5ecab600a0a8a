/*
 * Direction helpers for blocks. GetBlockDirections fills a six-entry array indexed by
 * ObjectDirection, using the block's own axes or, when a Directions component is attached, its
 * ForwardDirectionOverride as forward. The other static methods map a horizontal direction to a
 * turned, left or right direction, or to a vector on a transform's own axes.
 */
using UnityEngine;

namespace Mechanic.Block
{
    public class Directions : MonoBehaviour
    {
        public Vector3 ForwardDirectionOverride;

        /// <summary>
        /// Up and Down take the implicit values 4 and 5, which also match their slots in
        /// GetBlockDirections.
        /// </summary>
        public enum ObjectDirection
        {
            Forward = 0,    // use as index for array
            Right = 1,      // use as index for array
            Backward = 2,   // use as index for array
            Left = 3,       // use as index for array
            Up,
            Down
        }

        /// <summary>
        /// Determines object directions.
        /// Can be overriden by ForwardDirectionOverride field on Block
        /// </summary>
        /// <param name="block">A block object.</param>
        /// <param name="directions">OUT PARAM. Must be an array of 6 vectors.</param>
        public static void GetBlockDirections(Transform block, ref Vector3[] directions)
        {
            // Unity's bool conversion makes this false when the block has no Directions component.
            var custom = block.GetComponent<Directions>();
            if (custom)
            {
                // The array must already hold at least six entries, since slots 0 to 5 are written
                // on both paths.
                directions[0] = custom.ForwardDirectionOverride;
                // Right is forward turned 90 degrees about the block's up axis; an override of
                // (0,0,1) with up (0,1,0) gives (1,0,0).
                directions[1] = Quaternion.AngleAxis(90, block.up) * custom.ForwardDirectionOverride;
                directions[2] = -directions[0];
                directions[3] = -directions[1];

                directions[4] = block.up;
                directions[5] = -block.up;
                return;
            }

            directions[0] = block.forward;
            directions[1] = block.right;
            directions[2] = -block.forward;
            directions[3] = -block.right;
            directions[4] = block.up;
            directions[5] = -block.up;
        }

        /// <summary>
        /// turn direction left or right.
        /// </summary>
        /// <param name="heroMovingDirection"></param>
        /// <returns></returns>
        public static ObjectDirection GetTurningDirection(ObjectDirection heroMovingDirection)
        {
            // Forward turns to Left, Left and Right both turn to Forward, Backward turns to Right,
            // and Up or Down give Up.
            if (heroMovingDirection == ObjectDirection.Forward)
                return ObjectDirection.Left;

            if (heroMovingDirection == ObjectDirection.Left)
                return ObjectDirection.Forward;

            if (heroMovingDirection == ObjectDirection.Right)
                return ObjectDirection.Forward;

            if (heroMovingDirection == ObjectDirection.Backward)
                return ObjectDirection.Right;

            return ObjectDirection.Up;
        }

        public static ObjectDirection GetLeftFor(ObjectDirection dir)
        {
            // Steps one place along Forward, Left, Backward, Right and back to Forward; Up and
            // Down fall through to Backward.
            if (dir == ObjectDirection.Forward)
            {
                return ObjectDirection.Left;
            }
            if (dir == ObjectDirection.Right)
            {
                return ObjectDirection.Forward;
            }
            if (dir == ObjectDirection.Backward)
            {
                return ObjectDirection.Right;
            }
            if (dir == ObjectDirection.Left)
            {
                return ObjectDirection.Backward;
            }
            return ObjectDirection.Backward;
        }

        public static ObjectDirection GetRightFor(ObjectDirection dir)
        {
            // Steps along the reverse of the GetLeftFor cycle; Up and Down fall through to
            // Forward.
            if (dir == ObjectDirection.Forward)
            {
                return ObjectDirection.Right;
            }
            if (dir == ObjectDirection.Right)
            {
                return ObjectDirection.Backward;
            }
            if (dir == ObjectDirection.Backward)
            {
                return ObjectDirection.Left;
            }
            if (dir == ObjectDirection.Left)
            {
                return ObjectDirection.Forward;
            }
            return ObjectDirection.Forward;
        }

        public static Vector3 ObjectDirectionToVector3(Transform obj, ObjectDirection dir)
        {
            // Uses only the transform's axes and ignores any ForwardDirectionOverride; Up and Down
            // return Vector3.zero.
            switch (dir)
            {
                case ObjectDirection.Forward:
                    return obj.forward;
                case ObjectDirection.Backward:
                    return -obj.forward;
                case ObjectDirection.Right:
                    return obj.right;
                case ObjectDirection.Left:
                    return -obj.right;
                default:
                    return Vector3.zero;
            }
        }
    }
}
