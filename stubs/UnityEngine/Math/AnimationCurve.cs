// Stand-in for UnityEngine.AnimationCurve and Keyframe: keys joined by straight lines, clamped at the ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        /// <summary>
        /// Only time and value. Unity's Keyframe also carries in and out tangents, which shape the
        /// curve there between keys.
        /// </summary>
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> sortedKeys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => sortedKeys.ToArray();
            set
            {
                sortedKeys = new List<Keyframe>();
                foreach (var k in value)
                    AddKey(k);
            }
        }

        // Inserts in time order; -1 when a key already has that time.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < sortedKeys.Count && sortedKeys[i].time < key.time)
                i++;
            if (i < sortedKeys.Count && sortedKeys[i].time == key.time)
                return -1;
            sortedKeys.Insert(i, key);
            return i;
        }
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public float Evaluate(float time)
        {
            int n = sortedKeys.Count;
            if (n == 0)
                return 0;
            if (time <= sortedKeys[0].time)
                return sortedKeys[0].value;
            for (int i = 1; i < n; i++)
            {
                Keyframe a = sortedKeys[i - 1], b = sortedKeys[i];
                if (time <= b.time)
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return sortedKeys[n - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }
}
