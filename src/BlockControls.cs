/*
 * Builds a menu UI once on Awake. For each configured group it instantiates a group panel under
 * Content and writes the group name into its caption. It then adds one item per listed control
 * prefab, showing that prefab's name. Only the prefabs' names are read; the prefabs themselves are
 * never instantiated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class BlockControls : MonoBehaviour
{
    [Serializable]
    public class Group
    {
        public string Name;
        public GameObject[] AvailableControls;
    }

    public Group[] Groups;

    public RectTransform GroupPrefab;
    public GameObject ItemPrefab;
    public Transform Content;

    /// <summary>
    /// For example, a group named Walls gets the caption "---- Walls ----".
    /// </summary>
    private const string GroupCaptionFormat = @"---- {0} ----";

    private void Awake()
    {
        CreateMenu();
    }

    private void CreateMenu()
    {
        foreach (var group in Groups)
        {
            var groupTransform = Instantiate(GroupPrefab);
            groupTransform.Find("TextGroupCaption").GetComponent<Text>().text = string.Format(GroupCaptionFormat, group.Name);
            groupTransform.transform.SetParent(Content);
            // SetParent keeps world scale by default, so local scale is reset to one after
            // reparenting.
            groupTransform.transform.localScale = Vector3.one;

            foreach (var controlPrefab in group.AvailableControls)
            {
                var item = Object.Instantiate(ItemPrefab);
                item.transform.SetParent(groupTransform);
                item.transform.localScale = Vector3.one; // Bad architecture, we should not care about RectTransform local scale when we move things support local transformations
                item.transform.Find("Text").GetComponent<Text>().text = controlPrefab.name;
            }
        }
    }
}
