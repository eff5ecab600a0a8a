/*
 * Clicking the item forwards its label text to the LayoutPanel singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlMenuItem : MonoBehaviour
{
    public Text Text;

    void Awake()
    {
    }

    public void OnClick()
    {
        LayoutPanel.Instance.OnControlItemChoose(Text.text);
    }
}
