/*
 * Pushes two stored fog colors into the current skybox material's _FogTopColor and _FogBottomColor
 * properties whenever either setter is called and on enable, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkyboxGradient : MonoBehaviour
{

    [SerializeField] Color FogTopColor;
    [SerializeField] Color FogBottomColor;

    public void SetColor1(Color c) {
        FogTopColor = c;
        ChangeSkybox();
    }

    public void SetColor2(Color c) {
        FogBottomColor = c;
        ChangeSkybox();
    }

    void ChangeSkybox() {
        RenderSettings.skybox.SetColor("_FogTopColor", FogTopColor);
        RenderSettings.skybox.SetColor("_FogBottomColor", FogBottomColor);
    }


    private void OnEnable() {
        ChangeSkybox();
    }
}
