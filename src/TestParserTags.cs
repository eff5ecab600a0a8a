/*
 * Test component that collects its direct children in Start and logs those that pass the boolean
 * tag expression in TakeTags. GetFiltered tokenizes the expression once. For each object it resets
 * every variable token to false, then sets to true the tokens whose name matches a lower-cased tag
 * name. An object is kept when BooleanLogicParser's Parse returns true, and objects without a Tags
 * component always pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BooleanLogicParser;

public class TestParserTags : MonoBehaviour
{
    public string TakeTags;

    GameObject[] _objects;

    void Start()
    {
        _objects = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++) {
            _objects[i] = transform.GetChild(i).gameObject;
        }
        Debug.Log($"Found objects: {_objects.Length}");


        var taken = GetFiltered(_objects, TakeTags);
        Debug.Log($"Filtered, using filter ({TakeTags}):");

        foreach (var it in taken) {
            Debug.Log($"Object {it.name}" + 
                $" ------- {(it.GetComponent<Tags>() != null ? it.GetComponent<Tags>().GetDbgString() : "no tags")}");
        }
    }

    public List<GameObject> GetFiltered(GameObject[] objects, string tagExpression = "") {

        // Turns null into an empty string before tokenizing.
        if (string.IsNullOrEmpty(tagExpression))
            tagExpression = string.Empty;

        List<GameObject> ret = new List<GameObject>();

        BooleanLogicParser.Tokenizer tokenizer = new BooleanLogicParser.Tokenizer(tagExpression);
        var tokens = tokenizer.Tokenize().ToList();

        foreach (var tObj in objects) {

            var obj = tObj.gameObject;
            var tComp = obj.GetComponent<Tags>();

            //if tags is empty insert it
            if (tComp == null) {
                ret.Add(obj);
                continue;
            }

            //init token table
            foreach (var it in tokens) {
                if (it is VariableToken token) {
                    token.Value = new FalseToken();
                }
            }

            foreach (var tag in tComp.TagSet) {
                foreach (Token t in tokens) {
                    // Only tag names are lower-cased; variable names are compared exactly as the
                    // tokenizer produced them.
                    if (t is VariableToken token && token.Name == tag.Name.ToLower()) {
                        token.Value = new TrueToken();
                    }
                }
            }


            BooleanLogicParser.Parser parser = new BooleanLogicParser.Parser(tokens);
            if (parser.Parse())
                ret.Add(obj);
        }

        return ret;
    }
}
