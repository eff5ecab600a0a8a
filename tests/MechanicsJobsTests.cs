using System;
using System.IO;
using System.Linq;
using GameGUI;
using Host;
using Mechanic.Controller;
using Mechanic.Geometry;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 6 and 8 of shared/PLAYER.md through the player's game scene and commands: the hero is woken
    // and walks; a tap is typed whenever the path turns (or the hero stands and may walk on).
    public class MechanicsJobsTests
    {
        /// <summary>
        /// This is null when there is no game processor or its controller is not a stepper, so
        /// callers use `?.` or check first.
        /// </summary>
        static HeroControllerStepper Hero => GameProcessor.Instance?.HeroController as HeroControllerStepper;

        // Starts level `level` (0-based) of chapter 1 from the chapter select; `edit` may change the scene's pattern prefabs first.
        static void Play(int level, Action edit = null)
        {
            // `Job8_LevelMechanics` calls `Play` twice, so engine state from an earlier start is
            // cleared first.
            Player.Clear();
            // A new GUID gives each start its own data directory, so one run never reads another
            // run's saves.
            Program.Start(1, Path.Combine(Path.GetTempPath(), "mechanics-jobs-" + Guid.NewGuid().ToString("N")));
            // The edit runs after startup and before the waits and the PlayButton press.
            edit?.Invoke();
            Commands.Run("wait 2.1");
            // This picks the level by writing the selection directly instead of moving through the
            // chapter list.
            ScreenChapterSelect._usrStats.ChapterLevelIndex.Y = level;
            Commands.Run("press PlayButton");
            Commands.Run("release");
            Commands.Run("wait 3");
        }

        /// <summary>
        /// A tile is any active `Surface4` whose world centre lies within 0.2 of `p`. The callers
        /// probe one unit away from a tile's centre.
        /// </summary>
        static bool Tile(Vector3 p) => Player.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Surface4>())
            .Any(s => (s.GetWorldCenter() - p).magnitude < 0.2f);

        // What a player does: taps when the hero sleeps or stands free, or when its tile ends ahead with
        // a tile beside it. Runs until `until` holds or the time is up.
        static bool Walk(float seconds, Func<bool> until)
        {
            Surface4 tapped = null;
            // The loop assumes 30 steps per second, so 60 seconds allows 1800 steps.
            for (int f = 0; f < seconds * 30; f++)
            {
                // The predicate is checked before each step and once more after the loop, so a
                // condition met on the last step still counts.
                if (until()) return true;
                var hero = Hero;
                bool tap = false;
                if (hero != null && hero.HeroModel != null && !hero.IsControlDisabled)
                {
                    var state = hero.GetCurrentState();
                    var s = hero.CurrentIntersection.Surface;
                    // Each surface is tapped at most once; otherwise the same tile would be tapped
                    // on every frame the hero stays on it.
                    if (state == HeroControllerStepper.State.Walking && s != null && s != tapped)
                    {
                        var c = s.GetWorldCenter();
                        var t = hero.HeroModel.transform;
                        // This taps at a dead end that has a neighbour to the side. For example, a
                        // hero facing +z on tile (0,0,3) with no tile at (0,0,4) and a tile at
                        // (1,0,3) gets a tap.
                        tap = !Tile(c + t.forward) && (Tile(c + t.right) || Tile(c - t.right));
                        if (tap) tapped = s;
                    }
                    else tap = state == HeroControllerStepper.State.Sleeping || state == HeroControllerStepper.State.IdleStanding;
                }
                // Every step moves time forward, either by a tap or by one frame's wait.
                Commands.Run(tap ? "tap" : "wait " + Commands.FrameTime);
            }
            return until();
        }

        /// <summary>
        /// This maps an angle into [-180, 180). For example, 350 gives (350+540)%360−180 = −10.
        /// </summary>
        static float Angle(float a) => ((a % 360f) + 540f) % 360f - 180f;
        static string Look() => Commands.Run("look");
        /// <summary>
        /// Pattern names start with the pattern name and a colon. The result is false when any link
        /// in the chain is null.
        /// </summary>
        static bool On(string pattern) => Hero?.CurrentIntersection?.Pattern?.name.StartsWith(pattern + ":") ?? false;

        [Fact]
        public void Job6_ButterflyStarAndSpeedPickups()
        {
            Play(0);
            Assert.Contains("text Score: \"<size=30>0</size>\"", Look());
            bool popup = false;
            // A value of −1 means "not measured yet". `level` holds the speed level from the
            // previous surface.
            int up = -1, down = -1, level = 0;
            Surface4 last = null;
            Assert.True(Walk(60, () =>
            {
                popup |= Look().Contains("text HUDTextPopupItem(Clone): \"+ 3\"");
                var s = Hero?.CurrentIntersection?.Surface;
                // Speed is sampled only when the surface changes, so each pickup tile is measured
                // once.
                if (s != last && s != null)
                {
                    var speed = Hero.GetSpeedProcessor();
                    if (s.GetComponent<GeneratePickableHeroSpeedIncreaser>() && up < 0) up = speed.Level - level;
                    if (s.GetComponent<GeneratePickableHeroSpeedDecreaser>() && down < 0) down = level - speed.Level;
                    level = speed.Level;
                    last = s;
                }
                // The walk can end before `up` is measured; the later assert then fails with −1.
                return down >= 0 && popup && GameProcessor.Instance.SessionStat.Stars > 0;
            }));
            Commands.Run("wait 1");
            var look = Look();
            Assert.Contains("text HUDTextPopupItem(Clone): \"+ 3\"", look);
            Assert.Contains("text Score: \"<size=30>6</size>\"", look);
            Assert.Contains("text Stars: \"<size=30>1</size>\"", look);
            // Spaces are removed so the saved-stats text matches whatever spacing it uses.
            Assert.Contains("\"Score\":6,\"Stars\":1", look.Replace(" ", ""));
            Assert.Equal(1, up);
            Assert.Equal(1, down);
        }

        [Fact]
        public void Job8_LevelMechanics()
        {
            Play(1);
            Assert.True(Walk(30, () => On("Mechanics")));
            var root = Hero.CurrentIntersection.Pattern.transform;
            var blocks = root.GetComponentsInChildren<Block>(true);
            // The gap is the two blocks at local z 5 and 6 that start inactive.
            var gap = blocks.Where(b => !b.gameObject.activeSelf && b.transform.localPosition.z is 5f or 6f).ToArray();
            Assert.Equal(2, gap.Length);
            var breaking = blocks.Where(b => b.transform.parent == root && b.transform.localPosition.x == 0f && b.transform.localPosition.z is 10f or 11f).ToArray();
            Assert.Equal(2, breaking.Length);
            var rig = CameraController.Instance.transform;
            var wind = GameProcessor.Instance.EnvironmentManager.environmentalSounds.First(a => a.ID == "Wind").audioSource;
            var teleporter = root.GetComponentInChildren<Teleporter>(true);
            var ferry = root.GetComponentInChildren<BlockMoving>(true).transform;
            var pivot = root.Find("Pivot");
            // The gap begins to fall (or goes) only once the hero steps on tile 9, whose trigger drops it.
            var nine = blocks.Single(b => b.transform.localPosition == new Vector3(0f, 0f, 9f));
            bool onNine = false;
            // This stays null until the first fall is seen, then records whether tile 9 had been
            // stepped on by then.
            bool? fellOnNine = null;
            nine.OnStepped += () => onNine = true;
            // Each flag is OR-ed across frames because each event may hold only for a moment.
            bool frozen = false, message = false, turned = false, appeared = false, windUp = false, teleported = false, carried = false, broke = false;
            Assert.True(Walk(30, () =>
            {
                var look = Look();
                frozen |= look.Contains("timeScale: 0");
                turned |= Mathf.Abs(Angle(rig.eulerAngles.y - 90f)) < 1f;
                message |= look.Contains("text MainText: \"Listen to the wind\"" + Environment.NewLine);
                appeared |= gap.All(b => b != null && b.gameObject.activeSelf && b.HasAppeared);
                // A destroyed block counts as fallen.
                if (fellOnNine == null && gap.Any(b => b == null || b.BlockAnimation.IsFalling())) fellOnNine = onNine;
                windUp |= wind.isPlaying && wind.volume > 0.99f;
                teleported |= Hero.CurrentIntersection.Surface == teleporter.Destination;
                carried |= Hero.HeroModel.transform.parent == ferry && ferry.localPosition.x > 4.9f;
                broke |= breaking.All(b => b.BlockAnimation.TileBreakAnim.IsBroken);
                // The walk runs until the hero leaves the Mechanics pattern.
                return !On("Mechanics");
            }));
            Assert.True(frozen && turned && message && appeared && windUp && teleported && carried && broke);
            // The rig's yaw is back to 0 within one decimal place.
            Assert.Equal(0f, Angle(rig.eulerAngles.y), 1);
            Assert.Equal(true, fellOnNine);
            Assert.True(gap.All(b => b == null));
            Assert.False(wind.isPlaying);
            Assert.Equal(270f, pivot.localEulerAngles.y, 1);
            // The variator applied one of its three variants: the lamp shown, the tree hidden or the rock gone.
            var decor = root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            // Lamp shown or tree hidden, plus one if the rock is gone, must total exactly 1.
            Assert.Equal(1, decor.Count(g => g.name == "Lamp" && g.activeSelf || g.name == "Tree" && !g.activeSelf) + (decor.Any(g => g.name == "Rock") ? 0 : 1));

            // A fall while the message shows: the message keeps its text, the fall's waits its turn.
            Play(1);
            // The walk waits until the message shows and time runs at normal speed again.
            Assert.True(Walk(30, () => Look().Contains("text MainText: \"Listen to the wind\"") && Time.timeScale == 1f));
            Commands.Run("tap");
            Commands.Run("wait 1");
            Assert.Equal(HeroControllerStepper.State.FallingDead, Hero.GetCurrentState());
            Assert.Contains("text MainText: \"Listen to the wind\"", Look());
        }

        public class CountingIntent : IntentBase
        {
            /// <summary>
            /// This counts `Apply` calls, so the test can check how often the trigger fired.
            /// </summary>
            public int Count;
            public override void Apply() { Count++; }
        }

        // The same pattern appearing whole and in place, beside a block hidden until an intent shows it, with a variator asked for
        // more variants than it has.
        [Fact]
        public void Job8_SolidPatternBesideAHiddenBlockWithAVariatorAskedForMoreThanItHas()
        {
            Play(1, () =>
            {
                // The edit changes the registered prefab, so every copy made from it carries these
                // changes.
                var prefab = (GameObject)Resources.Load("Patterns/Patterns01/Mechanics");
                prefab.AddComponent<PatternSolidAppear>();
                Build.Set(prefab.GetComponent<Pattern>(), "appearType", AppearAnimation.AppearType.Scaling);
                Build.Set(Patterns.Block(prefab, new Vector3(-1f, 0f, 0f)), "appearAtStart", false);
                var first = prefab.GetComponentInChildren<Block>().gameObject;
                Patterns.Trigger<TriggerBlockAppeared>(first, 0, first.AddComponent<CountingIntent>());
                // A range of 4 to 4 asks for four variants where three exist.
                prefab.GetComponent<Variator>().ChooseVariants = new GameLib.Random.Range(4, 4);
            });
            Pattern mechanics = null;
            // The assignment inside the predicate leaves the found pattern in `mechanics` after
            // the walk.
            Assert.True(Walk(30, () => (mechanics = GameProcessor.Instance.LevelGen.GetComponentsInChildren<Pattern>().FirstOrDefault(p => p.name.StartsWith("Mechanics:"))) != null && mechanics.IsFullAppeared));
            Commands.Run("wait 1");
            // Each block appeared once.
            Assert.Equal(1, mechanics.GetComponentInChildren<CountingIntent>().Count);
            // Every variant group is applied once: the lamp shown, the tree hidden, the rock gone.
            var decor = mechanics.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            Assert.True(decor.Single(g => g.name == "Lamp").activeSelf && !decor.Single(g => g.name == "Tree").activeSelf && !decor.Any(g => g.name == "Rock"));
        }
    }
}
