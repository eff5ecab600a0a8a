/*
 * Tests the game library's core helpers: seeded RandomHelper replay and ranges, TimeScaleStack
 * ordering and EventAggregator delivery. The time scale and event tests clear the player first,
 * and the random tests need no engine state.
 */
using System.Collections.Generic;
using System.Linq;
using Events;
using GameLib.Random;
using GameLib.Time;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Takes the generator by ref, so its eight draws advance the caller's own variable rather
        /// than a copy.
        /// </summary>
        private static float[] Draw(ref RandomHelper r)
        {
            var draws = new float[8];
            for (int i = 0; i < draws.Length; i++) draws[i] = r.ValueFloat();
            return draws;
        }

        [Fact]
        public void RandomHelper_SameSeedCopyAndSetCurrentSeedReplay()
        {
            var a = new RandomHelper(42);
            var b = new RandomHelper(42);
            var other = new RandomHelper(43);
            RandomHelper snapshot = a;
            long seed = a.GetCurrentSeed();
            float[] first = Draw(ref a);
            // 0.99999994f is the largest float below 1, so every draw must lie in [0, 1).
            Assert.All(first, f => Assert.InRange(f, 0f, 0.99999994f));
            Assert.Equal(first, Draw(ref b));
            Assert.Equal(first, Draw(ref snapshot));
            Assert.NotEqual(first, Draw(ref other));
            a.SetCurrentSeed(seed);
            Assert.Equal(first, Draw(ref a));
        }

        [Fact]
        public void RandomHelper_IntRangeReachesBothEnds_SpawnEventFollowsWeights()
        {
            var r = new RandomHelper(7);
            var seen = new HashSet<int>();
            for (int i = 0; i < 200; i++) seen.Add(r.FromRangeIntInclusive(new Range(2, 5)));
            Assert.Equal(new[] { 2, 3, 4, 5 }, seen.OrderBy(x => x));

            var counts = new int[3];
            // With weights 1, 0, 3, index 1 must never come up and index 2 must come up about
            // three times as often as index 0, roughly 1000 against 3000 in 4000 draws.
            for (int i = 0; i < 4000; i++) counts[r.SpawnEvent(new[] { 1f, 0f, 3f })]++;
            Assert.Equal(0, counts[1]);
            Assert.InRange(counts[2] / (float)counts[0], 2.6f, 3.4f);
        }

        [Fact]
        public void TimeScaleStack_PopsInAnyOrderLeaveNewestScale()
        {
            Player.Clear();
            var stack = new TimeScaleStack();
            int slow = stack.Push(0.5f);
            int pause = stack.Push(0f);
            // Popping an older entry leaves the newest one, pause, in force; the last pop, with
            // nothing left on the stack, restores 1.
            stack.Pop(slow);
            Assert.Equal(0f, Time.timeScale);
            int fast = stack.Push(2f);
            Assert.Equal(2f, Time.timeScale);
            stack.Pop(pause);
            Assert.Equal(2f, Time.timeScale);
            stack.Pop(fast);
            Assert.Equal(1f, Time.timeScale);
        }

        public class Message { }
        public class SubMessage : Message { }

        public class Handler : MonoBehaviour, IHandle<Message>
        {
            public int Count;
            public void Handle(Message message) { Count++; }
        }

        [Fact]
        public void EventAggregator_DeliversOnceAndDropsDestroyedSubscribers()
        {
            Player.Clear();
            var go = new GameObject("handler");
            var handler = go.AddComponent<Handler>();
            EventAggregator.Subscribe(handler);
            // Subscribing the same handler twice gives one delivery, and a SubMessage reaches an
            // IHandle<Message> handler through its base type.
            EventAggregator.Subscribe(handler);
            EventAggregator.Publish(new SubMessage());
            Assert.Equal(1, handler.Count);

            // Unity destroys objects at the end of the frame, so a frame passes before publishing;
            // the destroyed handler then receives nothing.
            Object.Destroy(go);
            Player.Frame(0.1f);
            EventAggregator.Publish(new Message());
            Assert.Equal(1, handler.Count);
        }
    }
}
