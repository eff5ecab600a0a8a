/*
 * HUD star counter. It adds one per star flight event and resyncs to the session star total when a
 * session is entered. Each update rewrites the label and plays a scale pulse to 1.1 and back, 0.4
 * seconds in all.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Game {
    public class HUDStar : MonoBehaviour, Events.IHandle<Events.UI.EventStarFlightToHUD>,
        Events.IHandle<Events.EventEnterSession> {
        Text _text;

        public Transform Container;
        public LogChecker Log;
        public HUDPopupMessagesContainer PopupMessages;

        int _starsToShow;

        void Awake() {
            _text = GetComponent<Text>();
            UpdateView();
        }

        protected void UpdateView() {
            _text.text = string.Format("<size=30>{0}</size>", _starsToShow);

            // Stops the previous pulse first so overlapping updates do not stack scale tweens.
            DOTween.Kill (Container.transform, false);
            DOTween.Sequence ()
                .Append (Container.transform.DOScale (Vector3.one * 1.1f, 0.2f).SetEase (Ease.InQuad))
                .Append (Container.transform.DOScale (Vector3.one, 0.2f).SetEase (Ease.OutQuad));
        }

        public void Handle(Events.EventEnterSession message) {
            _starsToShow = Alg.Singleton<GameProcessor>.Instance.SessionStat.Stars;
            UpdateView();
        }

        public void Handle(Events.UI.EventStarFlightToHUD message) {
            // Each flight adds exactly one, unlike the coin counter, which adds the event's
            // amount.
            _starsToShow++;
            UpdateView();
        }
    }
}
