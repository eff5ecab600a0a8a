using Mechanic.Geometry;
using UnityEngine;

namespace Level.Generator
{
    /// <summary>
    /// Overrides Generate with an empty body, so a surface carrying it gets no model and no pickup
    /// components.
    /// </summary>
    public class GeneratePickableNothing : GeneratePickableBase
    {
        public override void Generate(Block block)
        { }
    }
}
