/*
 * Declares three named modes for Bezier control points: Free, Aligned and Mirrored.
 */
using UnityEngine;

public enum BezierControlPointMode {
	Free,
	Aligned,
	Mirrored
}
