/// <summary>
/// Three spline walker modes: Once, Loop and PingPong.
/// </summary>
public enum SplineWalkerMode {
	Once,
	Loop,
	PingPong
}
