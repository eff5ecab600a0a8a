/*
 * Randomly applies groups of the OptionVariant components found among its children. Apply draws
 * how many groups to choose from ChooseVariants, then groups the options by VariantIndex, giving
 * each group the probability from Variants or 1 if the index has no entry. It then repeatedly
 * picks one group by weight, applies every option in it and removes that group so it cannot be
 * picked twice. The RandomHelper is passed by ref, so the caller's random state advances with each
 * draw.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GameLib.Random;
using UnityEngine;
using Assets.Plugins.Alg;


public class Variator : MonoBehaviour
{
    [Serializable]
    public class VariantItem
    {
        [Range(0f, 1f)] public float Prob;
        /// <summary>
        /// Filled in by PrepareVariantItems. In the user list, an entry's position is its group
        /// index, and only Prob is set there.
        /// </summary>
        [HideInInspector] public int VariantIndex;
        [HideInInspector] public int Cnt;
    }

    public LogChecker Log;
    
    [Tooltip("Default value for group is 1.0")]
    public List<VariantItem> Variants;

    [Tooltip("How many variants to choose")]
    public Range ChooseVariants;
    private int _chooseVariants;


    public void Apply(ref RandomHelper rnd)
    {
    	_chooseVariants = rnd.FromRangeIntInclusive(ChooseVariants);
	    // Passing true also collects options on inactive children.
	    var options = GetComponentsInChildren<OptionVariant>(true);

	    if(Log.Normal())
		    Debug.Log(string.Format("Variator:Apply: On {0}, choose var range {1}, choosen: {2}", this.transform.GetDebugName(true),ChooseVariants, _chooseVariants));

	    var variantItems = PrepareVariantItems(options);

	    // Each pick removes its group, so no more groups are picked than there are.
	    for (int i = 0; i < _chooseVariants && variantItems.Count > 0; i++)
	    {
		    ApplyVarProb(variantItems, ref rnd, options);
	    }
    }

    private List<VariantItem> PrepareVariantItems(OptionVariant[] options)
    {
	    var result = new List<VariantItem>(Variants.Count);
	    foreach (var optionVariant in options)
	    {
		    int groupIndex = optionVariant.VariantIndex;
		    var prob = GetProbFromOriginalUserList(groupIndex);
		    // Builds one item per distinct index. For example, Variants [0.2, 0.8] with option
		    // indices 0, 0, 1, 3 give items 0 (0.2, Cnt 2), 1 (0.8, Cnt 1) and 3 (1, Cnt 1).
		    var item = result.FirstOrDefault(x => x.VariantIndex == groupIndex);
		    if (item == null)
		    {
			    result.Add(new VariantItem {Prob = prob, VariantIndex = optionVariant.VariantIndex, Cnt = 1});
		    }
		    else
		    {
			    item.Cnt++;
		    }

	    }


	    return result;
    }

    private void ApplyVarProb(List<VariantItem> actualVariants, ref RandomHelper rnd, OptionVariant[] options)
    {
	    float[] probs = new float[actualVariants.Count];
	    int j = 0;
	    foreach (var variant in actualVariants)
	    {
		    probs[j++] = variant.Prob;
	    }
	    // The index returned by SpawnEvent is used directly on actualVariants, so probs must keep
	    // the list's order.
	    var spawnEvent = rnd.SpawnEvent(probs);
	    var itemToApply = actualVariants[spawnEvent];
	    actualVariants.Remove(itemToApply);
	    foreach (var optionVariant in options)
	    {
		    if (optionVariant.VariantIndex == itemToApply.VariantIndex)
			    optionVariant.Apply();
		    
	    }
    }

    private float GetProbFromOriginalUserList(int groupIndex)
    {
        // Default value for groups
        if(groupIndex > Variants.Count-1)
            return 1;

        return Variants[groupIndex].Prob;
    }
}
