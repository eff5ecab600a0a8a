/*
 * Two glow modes: Selective is zero, and Fullscreen implicitly follows as one.
 */
namespace MK.Glow {

public enum GlowType {

	Selective = 0,
	Fullscreen 
}

}
