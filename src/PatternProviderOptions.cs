/*
 * Binds a toggle to the pattern provider's LoadPatternsMetaDataFromJson flag. Awake shows the
 * current value, and each toggle change writes it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatternProviderOptions : MonoBehaviour
{
    public Toggle ToggleJsonOptimization;
    public Toggle ToggleLoadingMethod;

    void Awake()
    {
        ToggleJsonOptimization.isOn = Alg.Singleton<PatternProvider>.Instance.LoadPatternsMetaDataFromJson;
    }

    public void OnToggleJsonOptimization()
    {
        Alg.Singleton<PatternProvider>.Instance.LoadPatternsMetaDataFromJson = ToggleJsonOptimization.isOn;
    }

    public void OnToggleLoadingMethod()
    {

    }
}
