using System.Collections.Generic;
using System.Linq;

namespace Mechanic.Geometry
{
    public static class GroupHelper
    {
        /// <summary>
        ///  Gets all blocks from the group. If isIncludeNested is set, also gets nested
        ///  blocks from child groups.
        /// </summary>
        public static List<Block> GetBlocks(this Group group, bool isIncludeNested = false)
        {
            // This path also picks up a Block on the group object itself and skips inactive
            // objects. The direct path below includes inactive children but no grandchildren.
            if (isIncludeNested)
            {
                return group.GetComponentsInChildren<Block>().ToList();
            }
            else
            {
                var blocks = new List<Block>(group.transform.childCount);
                for (var i = 0; i < group.transform.childCount; i++)
                {
                    var block = group.transform.GetChild(i).GetComponent<Block>();
                    if (block != null)
                        blocks.Add(block);
                }
                return blocks;
            }
        }
    }
}
