/*
 * Serializable pair of a name string and a value string forming one tag.
 */
using UnityEngine;

[System.Serializable]
public class Tag {
    public string Name;
    public string Value;
}
