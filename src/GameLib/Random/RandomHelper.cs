using System;
using UnityEngine;

namespace GameLib.Random
{
    /// <summary>
    /// Seeded generator (splitmix64). Its whole state is one long, so a copy of the struct is a
    /// snapshot of the stream and SetCurrentSeed(GetCurrentSeed()) replays the same draws.
    /// </summary>
    [Serializable]
    public struct RandomHelper
    {
        private static long _clockSeeds;

        [SerializeField] private long _seed;

        /// <summary>
        /// A seed of -1 takes one from the clock.
        /// </summary>
        public RandomHelper(long seed)
        {
            _seed = seed != -1 ? seed : DateTime.UtcNow.Ticks + ++_clockSeeds;
        }

        public long GetCurrentSeed() { return _seed; }

        public void SetCurrentSeed(long seed) { _seed = seed; }

        private ulong Next()
        {
            unchecked
            {
                _seed += (long)0x9E3779B97F4A7C15;
                ulong z = (ulong)_seed;
                z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9;
                z = (z ^ (z >> 27)) * 0x94D049BB133111EB;
                return z ^ (z >> 31);
            }
        }

        /// <summary>
        /// 0 to count - 1.
        /// </summary>
        private int NextInt(int count) { return (int)(Next() % (ulong)count); }

        /// <summary>
        /// In [0, 1).
        /// </summary>
        public float ValueFloat() { return (Next() >> 40) / 16777216f; }

        public float FromRange(Range range) { return range.Min + ValueFloat() * (range.Max - range.Min); }

        /// <summary>
        /// A whole number from the rounded Min to the rounded Max, both included.
        /// </summary>
        public int FromRangeIntInclusive(Range range)
        {
            int min = (int)Math.Round(range.Min);
            return min + NextInt((int)Math.Round(range.Max) - min + 1);
        }

        public T FromArray<T>(T[] array) { return array[NextInt(array.Length)]; }

        public void Shuffle<T>(T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = NextInt(i + 1);
                T t = array[i];
                array[i] = array[j];
                array[j] = t;
            }
        }

        /// <summary>
        /// An index drawn in proportion to the weights.
        /// </summary>
        public int SpawnEvent(float[] weights)
        {
            float total = 0;
            foreach (float w in weights) total += w;
            float r = ValueFloat() * total;
            for (int i = 0; i < weights.Length; i++)
            {
                r -= weights[i];
                if (r < 0) return i;
            }
            return weights.Length - 1;
        }
    }
}
