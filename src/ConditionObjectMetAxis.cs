using System;
using UnityEngine;

public class ConditionObjectMetAxis : ConditionBase
{
	public enum Axis
	{
		X_AXIS,
		Z_AXIS
	}

	[Serializable]
	public class Item
	{
		public Transform Object;
		public Axis DestinationAxis;
	}

	/// <summary>
	/// Threshold on the absolute dot product of unit vectors: 0.98 allows about 11.5 degrees.
	/// Because of the absolute value, facing the opposite way also counts.
	/// </summary>
	private const float Epsilon = 0.98f;

	public Item ObjectToCheck;

	/// <summary>
	/// Recomputed every frame, so the flag follows the object's current facing.
	/// </summary>
	void Update()
	{
		IsConditionMet = _isAnglesEqual(ObjectToCheck.Object.transform.forward,
			ObjectToCheck.DestinationAxis == Axis.Z_AXIS
				? Vector3.forward
				: Vector3.right, Epsilon);
	}


	/// <summary>
	/// Compares two vectors
	/// </summary>
	/// <param name="v1"></param>
	/// <param name="v2"></param>
	/// <param name="epsilon">Accuracy. (0, 1), where 1 - equal (accuracy 0); 0 - absolutly different </param>
	/// <returns></returns>
	private bool _isAnglesEqual(Vector3 v1, Vector3 v2, float epsilon)
	{

		return Mathf.Abs(Vector3.Dot(v1, v2)) > epsilon;
	}

	[ContextMenu("DbgPrintAngles")]
	public void DbgPrintAngles()
	{
		Debug.Log(IsConditionMet);
	}

}
