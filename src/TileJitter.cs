/*
 * Gives each tile a random rotation and a random tint when it starts.
 */
using System;
using UnityEngine;

public class TileJitter : MonoBehaviour
{
    public float RotationSize;	

    void Start()
    {
		transform.Rotate(UnityEngine.Random.Range(-1, 1) * RotationSize, UnityEngine.Random.Range(-1, 1) * RotationSize, UnityEngine.Random.Range(-1, 1) * RotationSize);

		var color = Color.HSVToRGB(UnityEngine.Random.Range(1f, 0.5f), UnityEngine.Random.Range(0f, 0.2f), UnityEngine.Random.Range(0.65f, 1.3f));
		var renderer = GetComponent<MeshRenderer>();
		if (renderer != null)
		{
			// A property block sets the colour per renderer without creating a separate material
			// instance.
			var block = new MaterialPropertyBlock();
			block.SetColor("_JitterVariation", color);
			renderer.SetPropertyBlock(block);
		}
    }
}
