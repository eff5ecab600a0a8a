/*
 * Welcome screen that adds nothing to its GUIScreenBase base class.
 */
using UnityEngine;

namespace GameGUI
{
    public class ScreenWelcome : GUIScreenBase
    {
    }
}
