/*
 * Tracks which of a pattern's blocks have appeared. Init counts the blocks marked AppearAtStart.
 * AddActiveBlock registers each arriving block, starts the fall of self-falling blocks, and sets
 * IsFullAppeared once arrivals equal that count. TouchStrongAllBlocks then forces a fall on
 * registered blocks below a progression threshold. Init must run before the first AddActiveBlock,
 * since the completion check compares against the count it sets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mechanic.Geometry
{
    public class Pattern : MonoBehaviour
    {
        private HashSet<Transform> _activeBlocks = new HashSet<Transform>();

        public Transform[] Entries;
        public Transform[] Exits;

        public Group RootGroup { get; set; }

        public bool IsFullAppeared { get; set; }

        private int BlockCount = 0;

        private int AppearedCount = 0;

        public TileVariationData tileVariationData;
        public int ID { get; set; }

        public string PrefabName { get; set; }

        [SerializeField]
        private AppearAnimation.AppearType appearType = AppearAnimation.AppearType.Falling;
        public AppearAnimation.AppearType AppearType { get { return appearType; } }

        public void Init() {
            RootGroup = GetComponent<Group>();

            // Inactive children are counted too, but blocks with AppearAtStart false are not; e.g.
            // 10 blocks with 7 marked gives a count of 7.
            Block[] blocks = gameObject.transform.GetComponentsInChildren<Block>(true);
            foreach(Block block in blocks) {
                if(block.AppearAtStart) BlockCount++;
            }
        }

        public void AddActiveBlock(Transform block) {
            // The HashSet ignores a repeated block, while AppearedCount still rises on every call.
            _activeBlocks.Add(block);
            AppearedCount++;
            if(block.GetComponent<BlockSelfFalling>()!=null){
                block.GetComponent<Block>().StartFall();
            }
            // This is an equality test: with a count of 7 the flag is set on the seventh call, and
            // later calls never reset it.
            if(AppearedCount == BlockCount) {
                IsFullAppeared = true;
            }
        }

        /// <summary>
        /// Removal does not decrement AppearedCount or clear IsFullAppeared.
        /// </summary>
        public void RemoveActiveBlock(Transform block) {
            _activeBlocks.Remove(block);
        }

        /// <summary>
        /// Touches the strong all blocks.
        /// </summary>
        /// <param name="lessThanProgression">Touch only blocks with group progression lower then this value.</param>
        public void TouchStrongAllBlocks(int lessThanProgression = int.MaxValue) {
            foreach (Transform block in this._activeBlocks) {
                // Destroyed blocks compare equal to null under Unity's overloaded ==, so they are
                // skipped.
                if(block == null) continue;
                
                var b = block.gameObject.GetComponent<Block>();

                // The test is strict less-than: a threshold of 3 forces blocks with order 0 to 2,
                // and the default int.MaxValue forces every block below that value.
                if ( b.ProgressionOrder < lessThanProgression )
                {
                    b.ForceStartFall();
                }
            }
        }
    }
}
