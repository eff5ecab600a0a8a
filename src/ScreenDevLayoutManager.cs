/*
 * Layout manager screen that adds nothing to GUIScreenBase.
 */
using UnityEngine;

[SRIgnore]
public class ScreenDevLayoutManager : GameGUI.GUIScreenBase
{
}
