/*
 * Footer buttons for a screen. Left and right replace the current screen with the previous or next
 * one from the parent navigation list. Exit replaces it with Screen.DevHUD.
 */
using UnityEngine;

public class NavigatorFooting : MonoBehaviour
{
    FooterNavigationList _footerNavigationList;
    GameGUI.GUIScreenBase _screen;

    void Awake()
    {
        // Both lookups search this object and its parents, so the button must sit under the list
        // and the screen.
        _footerNavigationList = GetComponentInParent<FooterNavigationList>();
        _screen = GetComponentInParent<GameGUI.GUIScreenBase>();
    }

    public void OnButtonNavigateLeftClick()
    {
        var screen = _footerNavigationList.GetPrevScreen();
        // Pops before pushing so the new screen replaces the current one rather than stacking on
        // top.
        _screen.SimpleGui.PopScreen();
        _screen.SimpleGui.PushScreen(screen.name, true);
    }

    public void OnButtonNavigateRightClick()
    {
        var screen =  _footerNavigationList.GetNextScreen();
        _screen.SimpleGui.PopScreen();
        _screen.SimpleGui.PushScreen(screen.name, true);
    }

    public void OnButtonExitClick() {
        _screen.SimpleGui.PopScreen();
        _screen.SimpleGui.PushScreen("Screen.DevHUD", false);
    }
}
