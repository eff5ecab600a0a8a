/*
 * Version history screen that adds nothing to GUIScreenBase.
 */
using UnityEngine;

[SRIgnore]
public class ScreenVersionHistory : GameGUI.GUIScreenBase
{
}
