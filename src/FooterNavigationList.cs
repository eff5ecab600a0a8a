/*
 * Holds a cyclic list of screens and a cursor into it. The previous and next getters move the
 * cursor with wraparound before returning a screen, and GetCurrentScreen leaves the cursor
 * unchanged.
 */
using UnityEngine;

public class FooterNavigationList : MonoBehaviour
{
    public GameGUI.GUIScreenBase[] NavigationList;
    public int CurrentIndex;

    public GameGUI.GUIScreenBase GetPrevScreen()
    {
        CurrentIndex--;
        // Stepping back from index 0 wraps to the last entry, for example to 3 in a list of four.
        if (CurrentIndex < 0) CurrentIndex = NavigationList.Length - 1;
        return NavigationList[CurrentIndex];
    }

    public GameGUI.GUIScreenBase GetNextScreen()
    {
        CurrentIndex++;
        if (CurrentIndex >= NavigationList.Length) CurrentIndex = 0;
        return NavigationList[CurrentIndex];
    }

    public GameGUI.GUIScreenBase GetCurrentScreen()
    {
        return NavigationList[CurrentIndex];
    }
}
