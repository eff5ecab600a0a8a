/*
 * Message payload holding a level id and two counts: stars collected and butterflies collected.
 */
using System.Diagnostics.CodeAnalysis;
using Mechanic;

namespace Events.Gameplay
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class EventLevelWin
    {
        public string levelID;
        public int starsCollected;
        public int butterfliesCollected;
    }
}
