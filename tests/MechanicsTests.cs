/*
 * Checks the GUI screen stack, the app state manager, triggers with intent sequences, intent
 * dispatch, rotation, moving blocks and affects on bare GameObjects. The test subclasses write
 * into the shared Calls list, so asserts compare the exact order of calls. Reset clears the player
 * and that list at the start of each test, and Player.Frame advances time by the given seconds.
 */
using System.Collections.Generic;
using System.Linq;
using GameGUI;
using GameGUI.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MechanicsTests
    {
        /// <summary>
        /// Shared by the test types and cleared in Reset; xUnit runs the tests of one class one at
        /// a time.
        /// </summary>
        static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Counts appear animations, so a test can tell a screen that was simply shown again from
        /// one that replayed its appearance.
        /// </summary>
        public class CountingScreen : GUIScreenBase
        {
            public int Appeared;
            public override void StartAppearAnimation(bool isModal) { base.StartAppearAnimation(isModal); Appeared++; }
        }

        /// <summary>
        /// Records its enters and leaves in Calls, so the order of state changes can be asserted.
        /// </summary>
        public class StateA : AppStateManager.IAppState
        {
            public override void AppStateEnter(bool animated) { Calls.Add("enterA"); }
            public override void AppStateLeave(bool animated) { Calls.Add("leaveA"); }
        }

        public class StateB : AppStateManager.IAppState
        {
            public override void AppStateEnter(bool animated) { Calls.Add("enterB"); }
            public override void AppStateLeave(bool animated) { Calls.Add("leaveB"); }
        }

        /// <summary>
        /// Records its GameObject name when applied, showing which intents a sequence ran and in
        /// what order.
        /// </summary>
        public class NamedIntent : IntentBase
        {
            public override void Apply() { Calls.Add(name); }
        }

        /// <summary>
        /// Exposes the protected OnHit so a test can fire the trigger directly.
        /// </summary>
        public class HitTrigger : TriggerBase
        {
            public void Hit() { OnHit(); }
        }

        /// <summary>
        /// Records the receiving object's name with the message, so the assert shows which objects
        /// got it.
        /// </summary>
        public class MessageExecutor : MonoBehaviour, IIntentExecutor<IntentSendMessage>
        {
            public void OnIntent(IntentSendMessage message) { Calls.Add(name + ":" + message.Message); }
        }

        public class ColorExecutor : MonoBehaviour, IIntentExecutor<IntentChangeColor>
        {
            public void OnIntent(IntentChangeColor message) { Calls.Add(name + ":color"); }
        }

        static void Reset()
        {
            Player.Clear();
            Calls.Clear();
        }

        /// <summary>
        /// Makes a named child object under the parent and returns the new component of type T.
        /// </summary>
        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        [Fact]
        public void PushHidesScreenBelowAndPopShowsItWithoutAppearing()
        {
            Reset();
            var gui = new GameObject("GUI");
            var simple = gui.AddComponent<SimpleGUI>();
            var a = Child<CountingScreen>(gui, "Screen.A");
            var b = Child<CountingScreen>(gui, "Screen.B");
            a.gameObject.SetActive(false);
            b.gameObject.SetActive(false);

            simple.PushScreen("Screen.A");
            // Pushing a screen links it back to this SimpleGUI.
            Assert.Same(simple, a.SimpleGui);
            simple.PushScreen("Screen.B");
            Assert.False(a.gameObject.activeSelf);
            Assert.Same(b, simple.PeekScreen());

            simple.PopScreen();
            Assert.True(a.gameObject.activeSelf);
            Assert.False(b.gameObject.activeSelf);
            // Popping B shows A again without another appear, so the count stays 1.
            Assert.Equal(1, a.Appeared);

            simple.PushScreen("Screen.B", true);
            // Pushed with true, B leaves A active beneath it and plays its appear a second time.
            Assert.True(a.gameObject.activeSelf);
            Assert.Equal(2, b.Appeared);
        }

        [Fact]
        public void StartingCurrentStateLeavesAndEntersIt()
        {
            Reset();
            var manager = new GameObject("App").AddComponent<AppStateManager>();
            manager.InitialState = Child<StateA>(manager.gameObject, "A");
            Child<StateB>(manager.gameObject, "B");
            Assert.IsType<StateB>(manager.GetState(typeof(StateB)));

            // The first frame enters the initial state A.
            Player.Frame(0.1f);
            manager.Start(typeof(StateA), false);
            manager.Start(typeof(StateB));
            // Starting A while A is current leaves it and enters it again before B.
            Assert.Equal(new[] { "enterA", "leaveA", "enterA", "leaveA", "enterB" }, Calls);
        }

        [Fact]
        public void TriggerHonoursWorkCountDelaysGotoAndInterrupt()
        {
            Reset();
            var go = new GameObject("T");
            var trigger = go.AddComponent<HitTrigger>();
            trigger.WorkCount = 2;
            void Add(IntentBase intent, float delay) { trigger.IntentSequence.Add(new TriggerBase.IntentSequenceItem { Intent = intent, Delay = delay }); }
            IntentBase Named(string n) { return Child<NamedIntent>(go, n); }

            Add(Named("a"), 0);
            var jump = go.AddComponent<IntentSequenceGoto>();
            // Jumps to index 3, so "skipped" at index 2 never runs, and the interrupt at index 4
            // stops the run before "after".
            jump.IntentIndexGoto = 3;
            Add(jump, 0);
            Add(Named("skipped"), 0);
            Add(Named("c"), 1);
            Add(go.AddComponent<IntentSequenceInterrupt>(), 0);
            Add(Named("after"), 0);

            trigger.Hit();
            Assert.Equal(new[] { "a" }, Calls);
            Player.Frame(0.5f);
            // "c" waits out its 1-second delay: nothing more at 0.5 seconds, and it has run by 1.7
            // seconds.
            Assert.Equal(new[] { "a" }, Calls);
            Player.Frame(0.6f);
            Player.Frame(0.6f);
            Assert.Equal(new[] { "a", "c" }, Calls);

            trigger.Hit();
            trigger.Hit();
            Player.Frame(1.5f);
            Player.Frame(1.5f);
            // With WorkCount 2, the second and third hits add only one more run of "a" then "c".
            Assert.Equal(new[] { "a", "c", "a", "c" }, Calls);
        }

        [Fact]
        public void IntentReachesOnlyExecutorsOfItsOwnType()
        {
            Reset();
            var target = new GameObject("target");
            target.AddComponent<MessageExecutor>();
            target.AddComponent<ColorExecutor>();
            var other = new GameObject("other");
            other.AddComponent<ColorExecutor>();

            var intent = new GameObject("I").AddComponent<IntentSendMessage>();
            intent.Message = "hi";
            intent.DestinationObjects = new[] { target, other };
            intent.Apply();
            // Only MessageExecutor takes IntentSendMessage, so the color executors on both objects
            // record nothing.
            Assert.Equal(new[] { "target:hi" }, Calls);
        }

        [Fact]
        public void AxisRotationTurnsAboutTheObjectsOwnAxisUnderARotatedParent()
        {
            Reset();
            var bridge = new GameObject("Bridge");
            bridge.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var pivot = Child<ObjectRotator>(bridge, "Pivot");
            pivot.transform.localRotation = Quaternion.identity;
            var turn = new GameObject("Turn").AddComponent<IntentObjectRotate>();
            turn.Rotation = IntentObjectRotate.RotationType.AxisIncremental;
            turn.Angles = new Vector3(0f, 30f, 0f);
            turn.RotationTime = 0.5f;
            turn.DestinationObjects = new[] { pivot.gameObject };
            turn.Apply();
            Player.Frame(0.6f);
            Player.Frame(0.6f);
            // The parent's 90-degree yaw must not change the pivot's own axis: after 1.2 seconds,
            // more than RotationTime, its local yaw is 30.
            Assert.Equal(30f, pivot.transform.localEulerAngles.y, 1);
        }

        [Fact]
        public void ReusableMovingBlockRunsItsLoopAgainOnTheNextIntent()
        {
            Reset();
            var moving = new GameObject("Ferry").AddComponent<BlockMoving>();
            moving.BlockMovingMode = BlockMoving.CycleMode.Shot;
            moving.LoopLimit = 1;
            moving.IsReusable = true;
            moving.WayPoints = new[] { 0f, 3f }.Select(x =>
            {
                var wp = new GameObject("WayPoint").AddComponent<WayPoint>();
                wp.transform.position = new Vector3(x, 0f, 0f);
                wp.MovRule = new WayPoint.MovingRule { StartDelay = 0f, MovingTime = 1f };
                return wp;
            }).ToArray();
            moving.PutInPosition();
            for (int run = 0; run < 2; run++)
            {
                // Each run goes from x = 0 to x = 3 in 1 second and is over after 2 seconds of
                // frames; because IsReusable is set, the second intent runs the loop again despite
                // LoopLimit 1.
                moving.OnIntent(null);
                Assert.True(moving.IsMoving());
                for (int i = 0; i < 4; i++) Player.Frame(0.5f);
                Assert.False(moving.IsMoving());
                Assert.Equal(3f, moving.transform.position.x, 3);
            }
        }

        [Fact]
        public void AffectHolderAppliesAffectsToSessionStatistic()
        {
            Reset();
            // GameProcessor's Awake reads the HUD of the gameplay state.
            var manager = new GameObject("App").AddComponent<AppStateManager>();
            var gameplay = Child<StateGameplay>(manager.gameObject, "Gameplay");
            var hud = new GameObject("Screen.HUD");
            hud.SetActive(false);
            gameplay.ScreenHUD = hud.AddComponent<ScreenHUD>();
            gameplay.ScreenHUD.ControlCoin = hud.AddComponent<HUDCoin>();
            gameplay.ScreenHUD.ControlStar = hud.AddComponent<HUDStar>();
            var game = new GameObject("Game");
            var processor = game.AddComponent<GameProcessor>();
            game.AddComponent<AffectManager>();

            var holder = new GameObject("Pickup").AddComponent<AffectHolder>();
            holder.Affects.AddRange(new[] { Affect.AffectType.GiveScore1, Affect.AffectType.GiveScore5, Affect.AffectType.GiveStar });
            holder.Apply(-1);
            // Apply(-1) adds ScoreLow + ScoreHigh and one star.
            Assert.Equal(Conf.ScoreLow + Conf.ScoreHigh, processor.SessionStat.Score);
            Assert.Equal(1, processor.SessionStat.Stars);

            holder.Apply(1);
            // Apply(1) then adds one more ScoreHigh.
            Assert.Equal(Conf.ScoreLow + 2 * Conf.ScoreHigh, processor.SessionStat.Score);
        }
    }
}
