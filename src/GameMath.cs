/*
 * Screen-space helpers for picking block surfaces. World points are projected with
 * WorldToScreenPoint, and all tests are done in pixels. GetNeighbours and GetSurfaces scan every
 * Geometry under the GameProcessor singleton and filter its Surface4s by block animation state,
 * facing and projected size. GetFirstSurfaceWithinRadius then picks from such a list by circle
 * overlap. The file also holds triangle area, random point in a triangle and angle wrapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLib.Random;
using Mechanic.Geometry;
using UnityEngine;

public static class GameMath
{
    /// <summary>
    /// Even-odd ray cast on projected x and y. For each edge (j, i) that straddles the point's y,
    /// it computes the x where the edge crosses that line, and each crossing left of the point
    /// flips the result. The &lt; / &gt;= test means horizontal edges never straddle, so the
    /// division never sees vj.y - vi.y of zero.
    /// </summary>
    static bool IsPointInPolygon(List<Vector3> polygon, Vector3 sPoint, Camera cam)
    {
        var result = false;
        // j starts at the last vertex, so the first edge closes the polygon.
        int j = polygon.Count - 1;
        for (int i = 0; i < polygon.Count; i++)
        {
            var vi = cam.WorldToScreenPoint(polygon[i]);
            var vj = cam.WorldToScreenPoint(polygon[j]);
            if (vi.y < sPoint.y && vj.y >= sPoint.y || vj.y < sPoint.y && vi.y >= sPoint.y)
            {
                if (vi.x + (sPoint.y - vi.y)/(vj.y - vi.y)*(vj.x - vi.x) < sPoint.x)
                {
                    result = !result;
                }
            }
            j = i;
        }
        return result;
    }

    /// <summary>
    /// Counts as overlapping when the centre lies inside the projected polygon or any projected
    /// vertex is closer than sRadius pixels.
    /// </summary>
    static bool IsCircleOverlapsPolygon4(IEnumerable<Vector3> polygon, Vector3 sPoint, float sRadius, Camera cam)
    {
        if (IsPointInPolygon(polygon.ToList(), sPoint, cam))
        {
            return true;
        }
        foreach (var wvertex in polygon)
        {
            if (Vector3.Distance(sPoint, cam.WorldToScreenPoint(wvertex)) < sRadius)
            {
                return true;
            }
        }
        return false;
    }

    static Bounds GetPrjAABB(IEnumerable<Vector3> wvx, Camera cam)
    {
        Bounds ret = new Bounds();
        foreach (var v in wvx)
        {
            ret.Encapsulate(cam.WorldToScreenPoint(v));
        }
        return ret;
    }
    /// <summary>
    /// Projects the first three elements of the sequence; any further vertices are ignored.
    /// </summary>
    public static float AreaTrianglePrj(IEnumerable<Vector3> wv, Camera cam)
    {
        var wver = wv.GetEnumerator();
        wver.MoveNext();
        var v1 = cam.WorldToScreenPoint(wver.Current);
        wver.MoveNext();
        var v2 = cam.WorldToScreenPoint(wver.Current);
        wver.MoveNext();
        var v3 = cam.WorldToScreenPoint(wver.Current);
        return AreaTriangle(v1, v2, v3);
    }
    /// <summary>
    /// Uses Heron's formula. Example: sides 3, 4 and 5 give s = 6 and an area of sqrt(6*3*2*1) = 6.
    /// </summary>
    public static float AreaTriangle(Vector3 v1, Vector3 v2, Vector3 v3)
    {
        float a = Vector3.Distance(v1, v2);
        float b = Vector3.Distance(v2, v3);
        float c = Vector3.Distance(v3, v1);
        float s = (a + b + c) / 2;
        return Mathf.Sqrt(s * (s - a) * (s - b) * (s - c));
    }
    /// <summary>
    /// Draws barycentric weights, assuming ValueFloat returns values in 0..1. Pairs with s + t &gt;
    /// 1 fall in the mirrored half of the parallelogram and are folded back. Example: s = 0.7 and t
    /// = 0.6 become 0.3 and 0.4, giving weights 0.3, 0.3 and 0.4.
    /// </summary>
    public static Vector3 RndPointInTriangle(Vector3 v1, Vector3 v2, Vector3 v3, ref RandomHelper rnd)
    {
        float s = rnd.ValueFloat();
        float t = rnd.ValueFloat();
        if (s + t > 1)
        {
            s = 1 - s;
            t = 1 - t;
        }
        float a = (1 - s - t);
        float b = s;
        float c = t;
        return a * v1 + b * v2 + c * v3;
    }
    /// <summary>
    /// C# % keeps the dividend's sign, so negative angles are shifted up by 360. Example: -90 gives
    /// 270 and 450 gives 90; -360 gives 360.
    /// </summary>
    public static float clampAngle (float angle)
    {
        return ( angle%360 ) + ( angle < 0 ? 360 : 0 );
    }
 
    public static Vector3 clampAngle (Vector3 angles)
    {
        return new Vector3(clampAngle(angles.x), clampAngle(angles.y), clampAngle(angles.z));
    }

    /// <summary>
    /// Returns surfaces whose projected centre lies within radius world units of point, with both
    /// lengths converted to pixels. Surfaces are skipped when they are small, their block is
    /// falling or appearing (unless Conf allows appearing), or they face away.
    /// </summary>
    public static List<Surface4> GetNeighbours(Vector3 point, float radius, Camera cam)
    {
        var screenPoint = cam.WorldToScreenPoint(point);
        var geometries = Alg.Singleton<GameProcessor>.Instance.GetComponentsInChildren<Geometry>();

        // The camera is orthographic
        float unitOnScreenSS = (cam.WorldToScreenPoint(Vector3.zero) - cam.WorldToScreenPoint(Vector3.up)).magnitude; // in screenspace
        float screenRadius = (cam.WorldToScreenPoint(Vector3.zero) - cam.WorldToScreenPoint(Vector3.up * radius)).magnitude;

        List<Surface4> ret = new List<Surface4>(64);
        foreach (var geom in geometries)
        {
            foreach (var s in geom.Surfaces)
            {
                var block = s.Geometry.Block;
                // Side length in world units. Example: at 50 px per unit, an area of 200 px² gives
                // 14.1 / 50 = 0.28, which is below 0.4, so the surface is skipped.
                var unitOccupied = Mathf.Sqrt(AreaTrianglePrj(s.GetWorldVertexes(), cam)) / unitOnScreenSS;
                if (unitOccupied < 0.4f)
                    continue;
                if (Conf.CanAttachAppearingBlocks == false && block.BlockAnimation.IsAppearing() == true)
                    continue;
                if (block.BlockAnimation.IsFalling() == true)
                    continue;
                if (s.IsFacedToCamera(cam) == false)
                    continue;
                var dist = (cam.WorldToScreenPoint(s.GetWorldCenter()) - screenPoint).magnitude;
                if (dist < screenRadius)
                {
                    ret.Add(s);
                }
            }
        }
        return ret;
    }

    [Flags]
    public enum SurfaceOptions
    {
        None            = 0,
        FacedToCamera   = 1 << 0,
        Falling         = 1 << 1,
        Appearing       = 1 << 2,
        Small           = 1 << 3,
        Broken          = 1 << 4,
    }

    /// <summary>
    /// True when any bit of value is present in options.
    /// </summary>
    private static bool IsSet(SurfaceOptions options, SurfaceOptions value) => !((options & value) == 0);

    /// <summary>
    /// addOptions lists properties a surface must have; removeOptions lists properties it must not
    /// have. Inactive surfaces are always dropped. Example: FacedToCamera as the add flag with
    /// Falling|Broken removed keeps facing surfaces of blocks that are neither falling nor broken.
    /// A flag in both sets excludes everything.
    /// </summary>
    public static List<Surface4> GetSurfaces(Camera cam, SurfaceOptions addOptions, SurfaceOptions removeOptions = SurfaceOptions.None)
    {
        var geometries = Alg.Singleton<GameProcessor>.Instance.GetComponentsInChildren<Geometry>();
        List<Surface4> ret = new List<Surface4>(64);

        foreach (var geom in geometries)
        {
            foreach (var s in geom.Surfaces)
            {
                var block = s.Geometry.Block;

                var falling = block.BlockAnimation.IsFalling();
                if (IsSet(addOptions, SurfaceOptions.Falling) == true && falling == false)
                    continue;
                if (IsSet(removeOptions, SurfaceOptions.Falling) == true && falling == true)
                    continue;

                var appearing = block.BlockAnimation.IsAppearing();
                if (IsSet(addOptions, SurfaceOptions.Appearing) == true && appearing == false)
                    continue;
                if (IsSet(removeOptions, SurfaceOptions.Appearing) == true && appearing == true)
                    continue;

                var faced = s.IsFacedToCamera(cam);
                if (IsSet(addOptions, SurfaceOptions.FacedToCamera) == true && faced == false)
                    continue;
                if (IsSet(removeOptions, SurfaceOptions.FacedToCamera) == true && faced == true)
                    continue;

                // The same pixels-per-unit scale as in GetNeighbours; it depends only on the
                // camera.
                float unitOnScreenSS = (cam.WorldToScreenPoint(Vector3.zero) - cam.WorldToScreenPoint(Vector3.up)).magnitude; // in screenspace
                var unitOccupied = Mathf.Sqrt(AreaTrianglePrj(s.GetWorldVertexes(), cam)) / unitOnScreenSS;
                var small = unitOccupied < 0.4f;
                if (IsSet(addOptions, SurfaceOptions.Small) == true && small == false)
                    continue;
                if (IsSet(removeOptions, SurfaceOptions.Small) == true && small == true)
                    continue;

                var broken = block.BlockAnimation.IsBroken();
                if (IsSet(addOptions, SurfaceOptions.Broken) == true && broken == false)
                   continue;
                if (IsSet(removeOptions, SurfaceOptions.Broken) == true && broken == true)
                    continue;

                if (s.gameObject.activeInHierarchy == false)
                    continue;

                ret.Add(s);
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns the first surface in list order that overlaps a circle of radiusWS world units
    /// around pos, or null if none does.
    /// </summary>
    public static Surface4 GetFirstSurfaceWithinRadius(Camera cam, Vector3 pos, List<Surface4> surfaces, float radiusWS = 0.15f)
    {
        var screenPoint = cam.WorldToScreenPoint(pos);

        // The camera is orthographic
        float screenRadius = (cam.WorldToScreenPoint(pos) - cam.WorldToScreenPoint(pos + Vector3.up * radiusWS)).magnitude;

        foreach (var sf in surfaces)
        {
            if (IsCircleOverlapsPolygon4(sf.GetWorldVertexes(), screenPoint, screenRadius, cam) == true)
            {
                return sf;
            }
        }
        return null;
    }
}
