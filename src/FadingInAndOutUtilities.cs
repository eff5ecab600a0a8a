/*
 * Holds serializable fade-in and fade-out settings, each made of a duration, an animation curve
 * and a volume limited to the range 0 to 1 in the inspector.
 */
using GameLib;
using UnityEngine;

[System.Serializable]
public struct FadeInSettings {
    public float fadeInDuration;
    public AnimationCurve fadeInCurve;
    [Range(0.0f, 1.0f)]
    public float startVolume;
}

[System.Serializable]
public struct FadeOutSettings {
    public float fadeOutDuration;
    public AnimationCurve fadeOutCurve;
    [Range(0.0f, 1.0f)]
    public float minVolume;
}
