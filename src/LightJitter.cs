/*
 * Flickers a light around its starting intensity: Perlin noise over time, minus 0.5, gives an
 * offset of roughly plus or minus half of JitterAmplitude.
 */
using UnityEngine;

public class LightJitter : MonoBehaviour
{
    public float JitterAmplitude;
    public float JitterFrequency;
    public Light JitteringLight;

    public float OriginalIntensity;

    void Start()
    {
        OriginalIntensity = JitteringLight.intensity;
    }

    void Update()
    {
        JitteringLight.intensity = OriginalIntensity + JitterAmplitude * (Mathf.PerlinNoise(0, JitterFrequency*Time.time
        ) - 0.5f);
    }
}
