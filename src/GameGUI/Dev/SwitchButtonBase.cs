/*
 * Cycles a position through a list of option strings, wrapping at both ends. Each change shows the
 * chosen option and a row of squares marking the position. Subclasses override OnActivate to act
 * on the choice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Dev
{
    public abstract class SwitchButtonBase : MonoBehaviour
    {
        public string[] Options;
        public int Position;

        public Text TextCaption;
        public Text TextValues;
        public Text TextProgress;

        public void Awake()
        {
            OnActivate(Position);
        }

        public virtual void OnActivate(int index)
        {
            TextValues.text = Options[index];

            // visualize progress
            int all = Options.Length;
            // Draws one filled square at Position among hollow ones, so four options at position 1
            // give □■□□. It reads Position rather than index, and every caller here passes
            // Position.
            TextProgress.text = new string('□', Position) + new string('■', 1) + new string('□', all - Position - 1);
        }

        public void SwitchLeft()
        {
            --Position;
            // Stepping left from 0 wraps to the last option.
            if (Position < 0) Position = Options.Length - 1;
            OnActivate(Position);
        }

        public void SwitchRight()
        {
            // The increment followed by the modulo wraps the last index back to 0.
            Position = ++Position % Options.Length;
            OnActivate(Position);
        }
    }
}
