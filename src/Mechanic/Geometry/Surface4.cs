/*
 * Describes one face of a block mesh using serialized vertex indexes, a local-space center and
 * triangle index triples. It converts these into world-space points, center and normal through the
 * owning MeshFilter's transform. Initialize must supply the MeshFilter before any query, since
 * every getter reads _meshFilter. The normal is recomputed from the first triangle on each call
 * rather than read from _normal, and the camera tests are built on it.
 */
using System.Collections.Generic;
using System;
using System.Linq;

using Assets.Plugins.Alg;


using UnityEngine;

namespace Mechanic.Geometry
{
    public class Surface4 : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        public Geometry     Geometry;
        [SerializeField, HideInInspector]
        internal Vector3     _normal;
        [SerializeField, HideInInspector]
        internal Vector3     _center;
        [SerializeField, HideInInspector]
        internal MeshFilter  _meshFilter;

        /// <summary>
        /// A serializable wrapper lets Unity save a list of int arrays, which it cannot serialize
        /// as a nested collection directly.
        /// </summary>
        [Serializable]
        internal class TriangleIndexes
        {
            public int[] VrxIndxes;
        }

        [SerializeField, HideInInspector]
        internal List<int > _surfaceIndexes   = new List<int>();
        [SerializeField, HideInInspector]
        internal List<TriangleIndexes> _trianglesIndexes = new List<TriangleIndexes>(2);

        private void Awake()
        {

        }

        internal void Initialize(MeshFilter mf, Geometry geometry)
        {
            _meshFilter = mf;
            Geometry    = geometry;
        }

        public int GetTrianglesCount()
        {
            return _trianglesIndexes.Count;
        }

        /// <summary>
        /// Returns surface vertexes in world space.
        /// </summary>
        public IEnumerable<Vector3> GetWorldVertexes()
        {
            // Checks every index first, and returns null rather than an empty sequence if any
            // index is past the vertex count, logging the object's debug name.
            foreach (var surfaceIndex in _surfaceIndexes)
            {
                if ( surfaceIndex >= _meshFilter.mesh.vertices.Length )
                {
                    Debug.LogError($"Surface index ({surfaceIndex}) is bigger than " +
                                   $"_meshFilter.mesh.vertices ({_meshFilter.mesh.vertices.Length})! " +
                                   $"Please check if this surface's geometry has a Mesh assigned to it's Mesh Filter! >> " +
                                   $"{gameObject.transform.GetDebugName()}");
                    return null;
                }
            }

            // The projection is lazy, so vertices are read and transformed only when the result is
            // enumerated, using the transform as it is at that time.
            return _surfaceIndexes.Select(surfaceIndex => _meshFilter.transform.TransformPoint(_meshFilter.mesh.vertices[surfaceIndex]));
        }

        public IEnumerable<Vector3> GetWorldVertexes(int triangle)
        {
            // There is no bounds check here; triangle must be below GetTrianglesCount().
            return _trianglesIndexes[triangle].VrxIndxes.Select(vrxIndx => _meshFilter.transform.TransformPoint(_meshFilter.mesh.vertices[vrxIndx]));
        }

        public IEnumerable<Vector3> GetVertexes()
        {
            // Returns mesh-local positions, without the transform applied.
            return _surfaceIndexes.Select(surfaceIndex => _meshFilter.mesh.vertices[surfaceIndex]);
        }

        public Vector3 GetWorldCenter()
        {
            // _center is stored in the MeshFilter's local space.
            return _meshFilter.transform.TransformPoint(_center);
        }
        public Vector3 GetWorldCenter(Vector3 offset)
        {
            // offset is added in local space before the transform, so it scales and rotates with
            // the mesh.
            return _meshFilter.transform.TransformPoint(_center + offset);
        }

        public Vector3 GetCenterOffset(Vector3 posWS)
        {
            // Returns the local center minus the local position of posWS; e.g. center (0,1,0) with
            // the point at local (0.2,1,0) gives (-0.2,0,0).
            return _center - _meshFilter.transform.InverseTransformPoint(posWS);
        }

        public Vector3 GetWorldNormal()
        {
            // Only the first triangle is used, so at least one triangle entry is required, and the
            // winding order of its vertices sets the normal's sign.
            var a = _trianglesIndexes[0].VrxIndxes;
            var point1 = _meshFilter.transform.TransformPoint(_meshFilter.mesh.vertices[a[0]]);
            var point2 = _meshFilter.transform.TransformPoint(_meshFilter.mesh.vertices[a[1]]);
            var point3 = _meshFilter.transform.TransformPoint(_meshFilter.mesh.vertices[a[2]]);
            // Cross product of the two edges from point1, normalized so later dot products and
            // angles depend only on direction.
            var normal = Vector3.Cross(point2 - point1, point3 - point1);
            normal = normal.normalized;

            return normal;
        }

        public bool IsFacedToCamera(Camera cam)
        {
            // The direction runs from the camera's parent to the camera, so the camera must have a
            // parent transform.
            var camDir = (cam.transform.position - cam.transform.parent.position);
            var dot    = Vector3.Dot(GetWorldNormal(), camDir);
            // Strictly positive, so a face perpendicular to that direction counts as not facing
            // the camera.
            return dot > 0;
        }

        public bool IsFacedDown(Camera cam)
        {
            // Faces within 70 degrees of straight down count as facing down; e.g. 60 degrees
            // passes and 80 fails.
            return Vector3.Angle(GetWorldNormal(), Vector3.down) <= 70; 
        }

        public static string DbgGetStateString(Surface4 surf)
        {
            var name      = $"{surf.name}";
            var mesh      = $"{(surf._meshFilter != null ? "assigned" : "null")}";
            var geometry  = $"{(surf.Geometry     != null ? "assigned" : "null")}";
            var center    = $"{surf._center}";
            var normal    = $"{surf._normal}";
            // Reported as surface-index count / triangle count; the mesh and geometry references
            // show only as "assigned" or "null".
            var indexes   = $"{surf._surfaceIndexes.Count}/{surf._trianglesIndexes.Count}";

            return string.Format("Surface: {0}\nMesh: {1}\nGeometry: {2}\nCenter: {3}\nNormal: {4}\nIndexes: {5}",
                                 name, mesh, geometry, center, normal, indexes);
        }
    }
}
