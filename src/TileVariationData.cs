/*
 * Gives each tile a random tilt, quarter turn and colour within serialized ranges, all drawn from
 * the caller's generator.
 */
using UnityEngine;
using GameLib.Random;

[System.Serializable]
public class TileVariationData
{
	[SerializeField]
	private float xAxisRotationMin = 0f;
	[SerializeField]
	private float xAxisRotationMax = 0f;
	[SerializeField]
	private float zAxisRotationMin = 0f;
	[SerializeField]
	private float zAxisRotationMax = 0f;
	[SerializeField]
	private Color minColor = Color.white;
	[SerializeField]
	private Color maxColor = Color.gray;

	/// <summary>
	/// Makes three draws in order: the x tilt, the z tilt, then the y quarter turn.
	/// </summary>
	public Vector3 GetRandomRotation(ref RandomHelper rndg) {
		float t = rndg.ValueFloat();
		float xAxisRotation = Mathf.Lerp(xAxisRotationMin, xAxisRotationMax, t);
		t = rndg.ValueFloat();
		float zAxisRotation = Mathf.Lerp(zAxisRotationMin, zAxisRotationMax, t);

		t = rndg.ValueFloat();
		// The third draw is split into quarters: up to 0.25 gives 0, up to 0.5 gives 90, up to
		// 0.75 gives 180, and anything above gives 270. For example, 0.6 gives 180.
		int yAxisRotation = 0;
		if (t > 0.25f && t <= 0.5f) { yAxisRotation = 90; }
		else if (t > 0.5f && t <= 0.75f) { yAxisRotation = 180; }
		else if (t > 0.75f) { yAxisRotation = 270; }

		return new Vector3(xAxisRotation, yAxisRotation, zAxisRotation);
	}

	public Color GetRandomColor(ref RandomHelper rndg) {
		return Color.Lerp(minColor, maxColor, rndg.ValueFloat());
	}
}
