/*
 * Lose screen that adds nothing to its GUIScreenBase base class.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI
{
    public class ScreenLose : GUIScreenBase
    {
    }
}
