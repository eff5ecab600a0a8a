/*
 * Message holding a restart flag and a level id, published by StateGameplay.
 */
using System.Diagnostics.CodeAnalysis;

namespace Events
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class EventStartLevel
    {
        public bool isRestart;
        public string levelId;
    }
}
