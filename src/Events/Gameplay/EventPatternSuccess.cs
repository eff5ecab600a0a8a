/*
 * Message payload holding a single Pattern from Mechanic.Geometry.
 */
using System.Diagnostics.CodeAnalysis;
using Mechanic.Geometry;

namespace Events.Gameplay
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class EventPatternSuccess
    {
        public Pattern pattern;
    }
}
