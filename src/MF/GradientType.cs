/*
 * Numbers five gradient shapes: horizontal, vertical, radial and two aspect-fit radial variants.
 */
namespace MF
{
	public enum GradientType
	{
		Horizontal = 0,
		Vertical = 1,
		Radial = 2,
		RadialAspectFitWidth = 3,
		RadialAspectFitHeight = 4,
	}
}
