/*
 * Star variant of the generator. It keeps its own copy of the block so that CreateModel can pass
 * it to StarIndicatorController.Init on the spawned star, when the prefab has that component.
 */
using Mechanic.Geometry;
using UnityEngine;

namespace Level.Generator
{
    public class GeneratePickableStar : GeneratePickableBase
    {
        private Block parentBlock;

        public override void Generate(Block block)
        {
            // Must be set before base.Generate, because base.Generate calls the overridden
            // CreateModel, which reads it.
            parentBlock = block;

            base.Generate(block);
        }

        protected override GameObject CreateModel(GameObject prefab, bool randomizeRotation)
        {
            var starGO = base.CreateModel(prefab, randomizeRotation);

            var starController = starGO.GetComponent<StarIndicatorController>();
            if (starController != null)
            {
                starController.Init(parentBlock);
            }

            return starGO;
        }
    }
}
