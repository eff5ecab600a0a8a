/*
 * HUD coin counter. It adds each coin flight's score as it reaches the HUD and resets to the
 * session score when a session is entered. Every change rewrites the label and pulses the
 * container. An optional popup shows the gain.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Game {
    public class HUDCoin : MonoBehaviour, Events.IHandle<Events.UI.EventCoinFlightToHUD>,
        Events.IHandle<Events.EventEnterSession> {
        Text _text;

        public Transform Container;
        public LogChecker Log;
        public HUDPopupMessagesContainer PopupMessages;

        int _scoresToShow;

        void Awake() {
            _text = GetComponent<Text>();
            UpdateView();
        }


        protected void UpdateView() {
            _text.text = string.Format("<size=30>{0}</size>", _scoresToShow);

            // Kills any running tween on the container, without completing it, so rapid updates
            // restart the pulse instead of stacking scale tweens.
            DOTween.Kill (Container.transform, false);
            // The pulse scales to 1.1 over 0.2 seconds and back to 1 over another 0.2 seconds.
            DOTween.Sequence ()
                    .Append (Container.transform.DOScale (Vector3.one * 1.1f, 0.2f).SetEase(Ease.InQuad))
                    .Append (Container.transform.DOScale (Vector3.one, 0.2f).SetEase(Ease.OutQuad));
        }

        public void Handle(Events.UI.EventCoinFlightToHUD message) {
            if (Log.Normal ()) {
                Debug.Log ("TextScore: got event EventCoinFlightToHUD");
            }

            _scoresToShow += message.ScoresFlying;
            UpdateView ();

            if (PopupMessages) {
                // Shows the gain, for example "+ 5", for two seconds.
                PopupMessages.ShowMessage ("+ " + message.ScoresFlying.ToString (), 2);
            }
        }

        public void Handle(Events.EventEnterSession message) {
            _scoresToShow = Alg.Singleton<GameProcessor>.Instance.SessionStat.Score;
            UpdateView();
        }
    }
}
