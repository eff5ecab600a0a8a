/*
 * Popup text that fades to transparent white over DisappearTime, then destroys its own object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HUDTextPopupItem : MonoBehaviour {
    public float DisappearTime;

    Text _text;

    void Start () {
        _text = GetComponent<Text> ();

        _text.DOColor (new Color (1, 1, 1, 0), DisappearTime)
            .SetEase (Ease.InExpo)
            .OnComplete (() => Destroy (gameObject));
    }

    public void SetText (string text) {
        // Looks up the Text directly because SetText is called before Start caches it.
        GetComponent<Text> ().text = text;
    }
}
