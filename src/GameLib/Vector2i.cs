/*
 * A serializable integer grid coordinate compared field by field, so it works as a dictionary or
 * set key.
 */
using System;

namespace GameLib
{
    /// <summary>
    /// A grid cell: column X, row Y.
    /// </summary>
    [Serializable]
    public struct Vector2i : IEquatable<Vector2i>
    {
        public int X;
        public int Y;

        public Vector2i(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(Vector2i a, Vector2i b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2i a, Vector2i b) { return !(a == b); }
        public bool Equals(Vector2i other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector2i && this == (Vector2i)obj; }
        /// <summary>
        /// X is multiplied before the XOR so swapped coordinates hash apart: (1, 0) gives 397,
        /// while (0, 1) gives 1.
        /// </summary>
        public override int GetHashCode() { return X * 397 ^ Y; }
        public override string ToString() { return "(" + X + ", " + Y + ")"; }
    }
}
