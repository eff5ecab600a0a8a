using System;
using System.Collections.Generic;

namespace GameLib.Time
{
    /// <summary>
    /// Shared owner of Time.timeScale: Push applies a scale as the newest level; Pop removes a
    /// level, in any order, and applies the newest level left, or 1 when none is left.
    /// </summary>
    [Serializable]
    public class TimeScaleStack
    {
        private readonly List<KeyValuePair<int, float>> _levels = new List<KeyValuePair<int, float>>();
        private int _lastLevel;

        public int Push(float scale)
        {
            _levels.Add(new KeyValuePair<int, float>(++_lastLevel, scale));
            UnityEngine.Time.timeScale = scale;
            return _lastLevel;
        }

        public void Pop(int level)
        {
            _levels.RemoveAll(l => l.Key == level);
            UnityEngine.Time.timeScale = _levels.Count > 0 ? _levels[_levels.Count - 1].Value : 1f;
        }
    }
}
