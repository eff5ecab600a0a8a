/*
 * Component with no fields or methods.
 */
using UnityEngine;

namespace GameGUI.Dev
{
    public class TextHeroCoord : MonoBehaviour
    {
    }
}
