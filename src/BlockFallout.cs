/*
 * Emits falling debris from the downward-facing surfaces of a block. StartFallout caches the
 * attached particle system, centres it on the first downward-facing surface of the first Geometry
 * found and starts it. From then on, each frame gathers every downward-facing triangle across all
 * geometries, moves the emitter to a random point on one of them and scales emission to their
 * total area. KillFallout stops and clears the system, after which the per-frame work returns at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Mechanic.Geometry;
using GameLib.Random;

public class BlockFallout : MonoBehaviour {

  RandomHelper _rnd = new RandomHelper(-1);
	ParticleSystem _pfx;
	Geometry[] _geoms;

	void Awake() {
		// Collects Geometry from the parent and all its descendants, so this object's siblings are
		// included.
		_geoms = transform.parent.GetComponentsInChildren<Geometry>();
	}

	// Update is called once per frame
	void Update () {
    ProcessDebrisFallout();
  }

	public void StartFallout() {
		// Only the first geometry is checked here; if none of its surfaces faces down, the system
		// is never cached or started.
		var surface = _geoms[0].Surfaces.FirstOrDefault(x => x.IsFacedDown(Camera.main));
		if (surface == null) {
			return;
		}

		var center = surface.GetWorldCenter();
		_pfx = GetComponent<ParticleSystem>();

    _pfx.transform.position = center;
    _pfx.transform.LookAt(center + Vector3.down);
  	_pfx.Play();
	}

	public void KillFallout(Transform detachTo) {
		if (_pfx != null) {
			_pfx.Stop();
			transform.parent = detachTo;
			_pfx = null;
		}
	}

  void ProcessDebrisFallout() {
    if (_pfx == null) {
      return;
    }
    float tsum = 0;

    var triangles = new List<List<Vector3>>(8);
    var weights = new List<float>(8);

    foreach (var geom in _geoms)
    {
      foreach (var surface in geom.Surfaces)
      {
        if (surface.IsFacedDown(Camera.main))
        {
          for (int i = 0; i < surface.GetTrianglesCount(); i++)
          {
            var tr = surface.GetWorldVertexes(i).ToList();
            float area = GameMath.AreaTriangle(tr[0], tr[1], tr[2]);

            tsum += area;

            triangles.Add(tr);
            weights.Add(area);
          }
        }
      }
    }     // foreach (var geom in _geoms)

    // Larger triangles are chosen proportionally more often; with no downward triangles there is
    // nothing to pick this frame.
    if (triangles.Count == 0) {
      return;
    }
    var index = _rnd.SpawnEvent(weights.ToArray());

    var tri = triangles[index];

    _pfx.transform.position = GameMath.RndPointInTriangle(tri[0], tri[1], tri[2], ref _rnd);
    _pfx.transform.LookAt(transform.position + Vector3.down);

    var emission = _pfx.emission;
    // Rate is ten particles per second per unit of downward area; a total area of 2.5 gives 25.
    emission.rateOverTime = (10 * tsum);

  }

}
