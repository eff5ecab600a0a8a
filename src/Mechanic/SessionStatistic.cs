using UnityEngine;

namespace Mechanic {
    /// <summary>
    /// Session statistic represent the one session of the level.
    /// </summary>
    [System.Serializable]
    public struct SessionStatistic {

        /// <summary>
        /// How many total steps(turns) do the hero made.
        /// </summary>
        public int HeroStepCountMade;

        public int Score;

        public int Stars;

        /// <summary>
        /// Counter of fallen blocks.
        /// </summary>
        public int BlockFallenCount;

        /// <summary>
        /// Sum the time when the player doing something on the level.
        /// </summary>
        public float SessionTime;

        /// <summary>
        /// Convert struct to string.
        /// </summary>
        public static string ToString(SessionStatistic ss) {
            // Pretty-printed JSON of all public fields, meant for logs rather than compact
            // storage.
            return JsonUtility.ToJson(ss, prettyPrint : true) ;
        }
    }

    /// <summary>
    /// Counters kept across sessions, like count of restarts.
    /// </summary>
    [System.Serializable]
    public struct SessionStatisticCrossCutting {
        /// <summary>
        /// Kept apart from SessionStatistic because it must survive across restarts of a level
        /// session.
        /// </summary>
        public int SessionRestartCount;
    }


    [System.Serializable]
    public class UserStats {
        /// <summary>
        /// X and Y are used as chapter and level; advancing a level only touches Y and never rolls
        /// into the next chapter.
        /// </summary>
        public GameLib.Vector2i ChapterLevelIndex;
        /// <summary>
        /// Starts at 1 so the first chapter is open for a new player.
        /// </summary>
        public int UnlockedChaptersCount = 1; 
        
        public UserStats() { }

        /// <summary>
        /// Increments Y with no upper bound check against the chapter's level count.
        /// </summary>
        public void IncreaseChapterLevelIndex() => ++ChapterLevelIndex.Y;
    }
}
