/*
 * Holds the hero's animation and audio controllers; Init hands the hero controller to the audio
 * controller and skips it when none is assigned.
 */
using Mechanic.Controller;
using UnityEngine;

namespace Mechanic
{
    public class HeroModel : MonoBehaviour
    {
        public HeroAnimationController HeroAnimationController;
        public HeroAudioController HeroAudioController;

        public void Init(HeroControllerBase heroController)
        {
            if (HeroAudioController != null)
            {
                HeroAudioController.Init(heroController);
            }
        }
    }
}
