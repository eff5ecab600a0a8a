/*
 * Spawns a popup text item as a child of this object and sets its text and fade duration.
 */
using UnityEngine;

public class HUDPopupMessagesContainer : MonoBehaviour {
    public GameObject PrefabHUDTextPopupItem;

    public void ShowMessage (string text, float duration) {
        var newGo = Instantiate (PrefabHUDTextPopupItem, transform);

        // Setting message properties
        var textPopup = newGo.GetComponent<HUDTextPopupItem> ();
        // Set right after instantiation so the value is in place when the item's Start reads it to
        // time the fade.
        textPopup.DisappearTime = duration;
        textPopup.SetText (text);
    }
}
