/*
 * Message payload holding a single Intersection from the Mechanic namespace, nothing else.
 */
using System.Diagnostics.CodeAnalysis;
using Mechanic;

namespace Events.Gameplay
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class EventHeroOnAttachedSurface
    {
        public Intersection Intersection;
    }
}
