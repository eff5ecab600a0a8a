/*
 * Coming soon screen whose OK button pops it through SimpleGui.
 */
using UnityEngine;

[SRIgnore]
public class ScreenComingSoon : GameGUI.GUIScreenBase
{
    public void OnOKButtonClick()
    {
        SimpleGui.PopScreen();
    }

}
