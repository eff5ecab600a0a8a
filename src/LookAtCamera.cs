/*
 * Each frame, aims its object along the part of the direction to the main camera that lies on the
 * surface's world normal.
 */
using Mechanic.Geometry;
using UnityEngine;


public class LookAtCamera : MonoBehaviour
{
	internal Surface4 _surf;

	void Update()
	{
		Vector3 normal = _surf.GetWorldNormal();

		var dir = Camera.main.transform.position - this.transform.position;
		var proj = Vector3.Project(dir, normal);
		transform.rotation = Quaternion.LookRotation(dir);
		transform.rotation = Quaternion.LookRotation(proj, transform.up);
	}
}
