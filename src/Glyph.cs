/*
 * Sets a sprite glyph's image and colour. _surf must be set before Set is called, since it is
 * copied into the added camera-facing component at that moment.
 */
using Assets.Plugins.Alg;
using Mechanic.Geometry;
using UnityEngine;

public class Glyph : MonoBehaviour
{
    LookAtCamera _cameraLooker;
    internal Surface4 _surf;

    public void Set(Color color, bool isLookAtCamera, Sprite image)
    {
        if (isLookAtCamera)
        {
            _cameraLooker = gameObject.AddComponent<LookAtCamera>();
            _cameraLooker._surf = _surf;
        }
        var sp = GetComponent<SpriteRenderer>();
        sp.sprite = image;
        sp.color = color;
        
    }
}
