using System.Collections.Generic;
using UnityEngine;

namespace Mechanic.Geometry
{
    /// <summary>
    /// One marshnode or combination of several nodes.
    /// Keeps collection of all sub-nodes. Could keep sub groups. 
    /// </summary>
    public class Group : MonoBehaviour
    {
        public Group GroupParent { get; set; }

        public List<Group> GroupChildren { get; set; }

        /// <summary>
        /// Children are collected in Awake, so GroupChildren is null until then.
        /// </summary>
        private void Awake()
        {
            GroupParent = transform.parent != null ? transform.parent.GetComponentInParent<Group>() : null;

            var groups = new List<Group>(transform.childCount);
            // Only direct children are checked, inactive ones included. A child without a Group
            // hides any groups below it.
            for (var i = 0; i < transform.childCount; i++)
            {
                var group = transform.GetChild(i).GetComponent<Group>();
                if (group != null)
                    groups.Add(group);
            }

            GroupChildren = groups;
        }
    }
}
