/*
 * Plays hero sounds: Init subscribes the step, fall and turn events of a stepper hero to the
 * matching audio components and hands the hero to the beat controller.
 */
using UnityEngine;

namespace Mechanic.Controller
{
    public class HeroAudioController : MonoBehaviour
    {
        public AudioComponent Step;
        public AudioComponent Tap;
        public AudioComponent Fall;
        public BeatController Beat;

        public void Init(HeroControllerBase heroController)
        {
            // This is a direct cast, so a controller of any other type throws InvalidCastException
            // here.
            var hero = (HeroControllerStepper)heroController;

            hero.OnSteppedOnTile += PlayStep;
            hero.OnStartFalling += PlayFall;
            hero.OnTurn += PlayTurn;

            Beat.Init(hero);
        }

        private void PlayStep()
        {
            Step.PlaySound();
        }

        private void PlayTurn()
        {
            Tap.PlaySound();
        }

        private void PlayFall()
        {
            Fall.PlaySound();
        }
    }
}
