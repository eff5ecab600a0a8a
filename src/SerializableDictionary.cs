/*
 * Dictionary whose contents Unity serializes as parallel key and value lists. A runtime Dictionary
 * is rebuilt lazily from those lists by FillDictionary at the start of each public member, and Add
 * and the indexer setter keep the lists and the dictionary in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializableDictionary<Tk, Tv> {
    Dictionary<Tk, Tv> dictionary;

    [SerializeField]
    List<Tk> keys;
    [SerializeField]
    List<Tv> values;

    public Tv this[Tk key] {
        get {
            FillDictionary();
            // A missing key throws KeyNotFoundException, as a plain Dictionary does.
            return dictionary[key];
               
        }
        set {
            FillDictionary();
            if (!dictionary.ContainsKey(key)) {
                Add(key, value);
            } else {
                // Changing an existing key updates the values list too, so the change is serialized.
                dictionary[key] = value;
                values[keys.IndexOf(key)] = value;
            }
        }
    }

    public bool ContainsKey(Tk key) {
        FillDictionary();
        return dictionary.ContainsKey(key);
    }

    public void Add(Tk key, Tv value) {
        FillDictionary();

        if (!dictionary.ContainsKey(key)) {
            // On a fresh instance the lists may be null; both are created together so their
            // indices stay paired.
            if (keys == null) {
                keys = new List<Tk>();
                values = new List<Tv>();

            }

            keys.Add(key);
            values.Add(value);

            dictionary.Add(key, value);

        } else {
            Debug.LogError("Dictionary already has key : " + key);
        }
    }

    void FillDictionary() {
        if (dictionary == null) {
            dictionary = new Dictionary<Tk, Tv>();

            if (keys != null) {
                for (int i = 0; i < keys.Count; i++) {
                    // Because this assigns through the indexer, a key repeated in the lists keeps
                    // its last value instead of throwing.
                    dictionary[keys[i]] = values[i];
                }
            }
        }
    }

}
