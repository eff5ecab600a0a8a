/*
 * Bundles a surface with its geometry, block and pattern; CreateIntersection copies all four from
 * the surface's Geometry and Block at call time, so later reassignments there are not seen.
 */
using Mechanic.Geometry;

namespace Mechanic
{
    public class Intersection
    {
        public Pattern Pattern;
        public Geometry.Block Block;
        public Geometry.Geometry Geometry;
        public Surface4 Surface;
    }
    
    public static class IntersectionHelper
    {
        public static Intersection CreateIntersection(Surface4 surface)
        {
            var intersection = new Intersection();

            intersection.Pattern = surface.Geometry.Block.Pattern;
            intersection.Block = surface.Geometry.Block;
            intersection.Geometry = surface.Geometry;
            intersection.Surface = surface;

            return intersection;
        }
    }
}
