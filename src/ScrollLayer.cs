/*
 * Scrolls a background layer with the camera and recycles its chunk children. Every frame the
 * layer follows the camera's x and z scaled by Speed. Every five seconds, starting after five,
 * UpdateBg checks the children in sibling order: it moves the first one to the far end once it is
 * beyond SwitchDistance, and otherwise shows only the children within VisibleDistance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alg;
using UnityEngine;
using Object = UnityEngine.Object;

public class ScrollLayer : MonoBehaviour
{
	public float Speed;
	public float SwitchDistance;
	public float VisibleDistance;
	
	private Transform _cameraTransform;
	private const float BgUpdateDelay = 5f;


    // Unity events

    ////////////////////
	void Awake()
	{
		_cameraTransform = CameraController.Instance.transform;
		InvokeRepeating("UpdateBg", BgUpdateDelay, BgUpdateDelay);
	}


	////////////////////
	void LateUpdate()
	{
		// With Speed 0.5 and the camera at x = 10, the layer sits at x = 5.
		transform.position = new Vector3(_cameraTransform.position.x * Speed, transform.position.y, _cameraTransform.position.z * Speed);
	}

	////////////////////
	// Move backgrounds
	void UpdateBg()
	{
		for (int childIndex = 0; childIndex < transform.childCount; childIndex++)
		{
			var bgChild = transform.GetChild(childIndex);
			var d = (bgChild.transform.position - _cameraTransform.position).magnitude;

			if (childIndex == 0 && d > SwitchDistance)
			{
				AddToTheEnd(bgChild);
				// At most one chunk moves per check, and visibility is left unchanged on that
				// check.
				return;
			}

			bgChild.gameObject.SetActive(d < VisibleDistance);
		}
	}

	////////////////////
	void AddToTheEnd(Transform chunk)
	{
		List<Transform> chunks = transform.Cast<Transform>().ToList();
		var lastMostRightChunk = chunks.OrderByDescending(x => x.position.x).First();

		chunk.SetAsLastSibling();

		chunk.position = lastMostRightChunk.GetComponent<ScrollChunk>().ExitAnchor.transform.position;
		// Offsets by the chunk's own EnterAnchor local position, moving that anchor onto the
		// rightmost chunk's exit anchor.
		chunk.localPosition -= chunk.GetComponent<ScrollChunk>().EnterAnchor.transform.localPosition;
	}
}
