using UnityEngine;

/// <summary>
/// Stores a target color and adds no behavior beyond the base intent.
/// </summary>
public class IntentChangeColor : IntentBase
{
    public Color NewColor;
}
