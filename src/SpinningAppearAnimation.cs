using Mechanic.Geometry;

public partial class SpinningAppearAnimation : AppearAnimation
{
    public SpinningAppearAnimation(Block block) : base(block) { }
}
