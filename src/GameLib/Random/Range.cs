/*
 * A serializable pair of float bounds; nothing orders them, so Min may exceed Max.
 */
using System;

namespace GameLib.Random
{
    [Serializable]
    public struct Range
    {
        public float Min;
        public float Max;

        public Range(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public override string ToString() { return "[" + Min + ", " + Max + "]"; }
    }
}
