/*
 * Collects the Surface4 components under this mesh object once, links to the Block on the parent
 * transform, and has each surface's pickable generator generate for that block. The isInit flag
 * makes repeat calls do nothing, so calling Init early and again from Awake generates only once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mechanic.Geometry
{
    [RequireComponent(typeof(MeshFilter))]
    public class Geometry : MonoBehaviour
    {
        private MeshFilter _meshFilter;
        private bool isInit;

        public List<Surface4> Surfaces { get; private set; }
        public Block Block { get; set; }

        private void Awake()
        {
            Init();
        }

        public void Init()
        {
            if (isInit) return;

            // The true argument also includes inactive children.
            Surfaces = GetComponentsInChildren<Surface4>(true).ToList();

            _meshFilter = transform.GetComponent<MeshFilter>();
            // A parent transform is required; the Block is read from the parent, not from this
            // object.
            Block       = transform.parent.GetComponent<Block>();

            foreach (var surface in Surfaces)
            {
                var pickable = surface.GetComponent<Level.Generator.GeneratePickableBase>();
                // The Block must already be set here, since each generator stores it for model
                // placement.
                if (pickable != null) pickable.Generate(Block);
            }

            isInit = true;
        }
    }
}
