/*
 * Message payload holding an Intersection, a level id and the hero's speed as a float.
 */
using System.Diagnostics.CodeAnalysis;
using Mechanic;

namespace Events.Gameplay
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class EventHeroDead
    {
        public Intersection Intersection;
        public string levelId;
        public float heroSpeed;
    }
}
