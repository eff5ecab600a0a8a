/*
 * Settings screen whose back button pops it through SimpleGui.
 */
using UnityEngine;

[SRIgnore]
public class ScreenSettings : GameGUI.GUIScreenBase
{
    public void OnBackButtonClicked()
    {
        SimpleGui.PopScreen();
    }
}
