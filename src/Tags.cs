/*
 * Component holding a list of tags and building a debug string such as "[a:1] [b:2] ", plus an
 * extension that tests whether a tag list contains a name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Tags : MonoBehaviour {
    public List<Tag> TagSet;
    public string GetDbgString() {

        string ret = string.Empty;

        foreach (var it in TagSet) {
            ret += $"[{it.Name}:{it.Value}] ";
        }

        return ret;
    }
}

public static class TagsExtension {
    public static bool HasTag(this List<Tag> tags, string tagName) {
        if (tags == null) {
            return false;
        }

        // An empty name matches any non-null list, even an empty one.
        if (tagName == string.Empty)
            return true;

        return tags.Any(x => x.Name == tagName);
    }
}
