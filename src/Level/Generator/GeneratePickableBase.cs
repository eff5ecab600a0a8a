/*
 * Turns a block surface into a pickup spot. Generate stores the block, instantiates ItemPrefab at
 * the surface center facing the surface normal, then adds an IntentGetPickable, a PickableSlot
 * holding the model and a TriggerAttachSurface to this surface's GameObject. CreateModel reads the
 * stored block, so Generate must set it first. Subclasses can override either step. With no
 * prefab, it logs a warning and adds nothing.
 */
using Assets.Plugins.Alg;

using Mechanic.Geometry;

using UnityEngine;

namespace Level.Generator
{
    public abstract class GeneratePickableBase : MonoBehaviour
    {
        public GameObject ItemPrefab;
        public LogChecker LogChecker;

        /// <summary>
        /// Set by Generate and read by CreateModel; it stays null until Generate runs.
        /// </summary>
        private Block _block;

        public virtual void Generate(Block block)
        {
            _block = block;

            // Diagnostic logging only, gated by LogChecker; it does not change what gets
            // generated.
            if (LogChecker.Normal())
            {
                Debug.Log(">>>>> GeneratePickableBase:Generate");
                if (ItemPrefab == null)
                {
                    Debug.LogError("prefab is null");
                }
                else
                {
                    Debug.LogError("prefab:" + ItemPrefab.name);
                }
            }

            // Without a prefab, neither the model nor the pickup components are created.
            if (ItemPrefab == null)
            {
                Debug.LogWarning("GeneratePickable ItemPrefab is null");
                return;
            }

            var go = CreateModel(ItemPrefab, true);
            MakePickable(go);
        }

        protected virtual GameObject CreateModel(GameObject prefab, bool randomizeRotation)
        {
            var blockGeometry = _block.Geometry;
            var surface = GetComponent<Surface4>();
            // The parent defaults to the geometry's parent and is replaced by the block's
            // TileModel when it has one.
            var parentTransform = blockGeometry.transform.parent;
            if (_block.TileModel) {
                parentTransform = _block.TileModel;
            }

            // In Block container since at  Pattern container randomizeRotation will not work
            var goModel = Object.Instantiate(prefab, parentTransform);
            goModel.transform.position = surface.GetWorldCenter();
            goModel.name = prefab.name;
            // LookRotation points the model's forward along the world surface normal, with the
            // geometry's forward as the up hint.
            goModel.transform.rotation = Quaternion.LookRotation(surface.GetWorldNormal(), blockGeometry.transform.forward);
            if (randomizeRotation)
            {
                // Random.Range with int arguments excludes the maximum, so the added yaw is a
                // whole number from -90 to 89 degrees.
                goModel.transform.eulerAngles = new Vector3(goModel.transform.eulerAngles.x,
                    goModel.transform.eulerAngles.y + Random.Range(-90, 90),
                    goModel.transform.eulerAngles.z);
            }

            return goModel;
        }

        /// <summary>
        /// All three components go on this surface's GameObject, because IntentGetPickable finds
        /// the PickableSlot with GetComponent on its own object; the trigger runs that intent with
        /// zero delay.
        /// </summary>
        protected void MakePickable(GameObject model)
        {
            var intentGetPickable = gameObject.AddComponent<IntentGetPickable>();
            var item = new TriggerBase.IntentSequenceItem()
                {
                    Intent = intentGetPickable,
                    Delay = 0,
                };

            var pickable = gameObject.AddComponent<PickableSlot>();
            pickable.PickableObject = model;

            var trigger = gameObject.AddComponent<TriggerAttachSurface>();
            trigger.WorkCount = 1;
            trigger.IntentSequence.Add(item);
        }
    }
}
