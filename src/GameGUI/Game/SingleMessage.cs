/*
 * Queues on-screen messages and plays them one at a time. ShowMessage only enqueues, and Update
 * starts the next queued message whenever none is playing. Each message fades in over one second,
 * stays for its duration, then fades out over one second, and only the end of that fade-out clears
 * the playing flag, so a 3 second message holds the screen for about 5 seconds.
 */
using Alg;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.Game
{
    public class SingleMessage : Singleton<SingleMessage>
    {
        public Text MainText;
        public Text SubText;
        public Image Background;

        /// <summary>
        /// Set by StartShow and cleared by the main text's fade-out callback or by Clear; while it
        /// is true, Update starts nothing new.
        /// </summary>
        private bool _isShowingMessageNow = false;
        private Queue<Message> _messages = new Queue<Message>();

        public void Clear()
        {
            // Pending messages are dropped, running fades killed and the texts hidden. Clearing the
            // flag lets the next ShowMessage call start on the following frame.
            _messages.Clear();
            DOTween.Kill(MainText);
            DOTween.Kill(SubText);
            DOTween.Kill(Background);
            HideEverything();
            _isShowingMessageNow = false;
            
        }

        public void ShowMessage(string mainText, string subText, float duration, Color mainColor, Color subColor, bool isShowBG = false)
        {
            // A message on screen keeps its texts until it has faded out.
            if (_isShowingMessageNow == false)
            {
                MainText.text = mainText;
                SubText.text = subText;
            }
            _messages.Enqueue
            (
                new Message()
                {
                    MainText = mainText,
                    SubText = subText,
                    Duration = duration,
                    IsShowBg = isShowBG,
                    ColorMain = mainColor,
                    ColorSub = subColor
                }
            );
        }

        private void Update()
        {
            if (_isShowingMessageNow)
                return;

            StartShow();
        }

        void StartShow()
        {
            // An empty queue leaves the flag false, so Update tries again on the next frame.
            var msg = _messages.Count > 0 ? _messages.Dequeue() : null;

            if (msg == null)
                return;

            MainText.color = msg.ColorMain;
            SubText.color = msg.ColorSub;


            // Alpha drops to zero but the RGB just taken from the message colors is kept, so the
            // fade-ins below bring back the message colors.
            HideEverything();

            MainText.text = msg.MainText;
            SubText.text = msg.SubText;

            _isShowingMessageNow = true;

            // Only the main text's fade-in chains to StopShow, so its timing drives the whole
            // sequence.
            MainText.DOFade(1, 1).OnComplete(() => StopShow(msg.Duration));
            SubText.DOFade(1, 1);

            if (msg.IsShowBg)
            {
                // HideEverything left the background transparent black, so this ends at
                // half-transparent black.
                Background.DOFade(.5f, 1);
            }

            
        }

        void HideEverything()
        {
            MainText.color = new Color(MainText.color.r, MainText.color.g, MainText.color.b, 0);
            SubText.color = new Color(SubText.color.r, SubText.color.g, SubText.color.b, 0);
            Background.color = new Color(0, 0, 0, 0);

        }
        void StopShow(float showDuration)
        {
            // Each fade-out first waits the message duration, and the flag clears only once the
            // main text has fully faded.
            MainText.DOFade(0, 1).SetDelay(showDuration).OnComplete(() => _isShowingMessageNow = false);
            SubText.DOFade(0, 1).SetDelay(showDuration);
            Background.DOFade(0, 1).SetDelay(showDuration);
        }



        public class Message
        {
            public string MainText;
            public string SubText;
            public float Duration;
            public bool IsShowBg;
            public Color ColorMain;
            public Color ColorSub;
        }
    }
}
