using UnityEngine;
using Mechanic.Geometry;

/// <summary>
/// Pickable generator with no members of its own, so it uses the base Generate unchanged.
/// </summary>
public class GeneratePickableHeroSpeedDecreaser : Level.Generator.GeneratePickableBase
{

}
