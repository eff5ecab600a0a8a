/*
 * Pause screen that pushes a zero entry on the time scale manager when it appears and pops that
 * same entry before leaving. Resume pops the screen, restart also restarts the gameplay session,
 * and quit fades the camera in and then returns to chapter selection; while that fade runs, every
 * button except sound and music is ignored.
 */
using Alg;
using DG.Tweening;
using Events;
using Events.UI;
using UnityEngine;

namespace GameGUI
{
    public class ScreenPause : GUIScreenBase
    {
        public ButtonStated ButtonStatedSound;
        public ButtonStated ButtonStatedMusic;
        private int _pauseLevel;
        private bool _isFading;

        public override void StartAppearAnimation(bool isModal)
        {
            // The returned value identifies this entry, so each exit path pops exactly it.
            _pauseLevel = Singleton<GameProcessor>.Instance.TimeScaleManager.Push(0);
            base.StartAppearAnimation(isModal);
        }

        public void OnSoundButtonClick()
        {
            ButtonStatedSound.OnClick();
        }

        public void OnMusicButtonClick()
        {
            ButtonStatedMusic.OnClick();
        }

        public void OnResumeButtonClick()
        {
            if (_isFading)
            {
                return;
            }

            Singleton<GameProcessor>.Instance.TimeScaleManager.Pop(_pauseLevel);
            SimpleGui.PopScreen();
        }

        public void OnRestartButtonClick()
        {
            if (_isFading)
            {
                return;
            }

            Singleton<GameProcessor>.Instance.TimeScaleManager.Pop(_pauseLevel);
            SimpleGui.PopScreen();
            StateGameplay.RestartGameSession();
        }

        public void OnQuitButtonClick()
        {
            if (_isFading)
            {
                return;
            }

            EventAggregator.Publish(new EventHitQuitButton());
            // Blocks resume, restart and a second quit until _onQuitFadeInComplete clears it.
            _isFading = true;
            // The hero's listener is switched off before the camera's is switched on, so only one
            // AudioListener is active during the fade. After a fall the hero model is gone.
            var hero = Singleton<GameProcessor>.Instance.HeroController.HeroModel;
            if (hero != null)
                hero.gameObject.GetComponent<AudioListener>().enabled = false;
            Singleton<CameraController>.Instance.AudioListener.enabled = true;
            Singleton<CameraController>.Instance.FadeIn(_onQuitFadeInComplete);
        }

        public void _onQuitFadeInComplete()
        {
            SimpleGui.PopScreen();
            // The time scale entry is popped only now, so the game stays paused through the whole
            // fade.
            Singleton<GameProcessor>.Instance.TimeScaleManager.Pop(_pauseLevel);
            AppStateManager.Instance.Start(typeof(StateChapterSelect));
            _isFading = false;
        }
    }
}
