/*
 * Plays the player's game through text commands and single frames to check gameplay end to end.
 * Most tests begin with Play, which resets the player and the in-memory stats, starts the program
 * on a data folder and clicks into chapter 1. They then read results from Look, from the hero
 * stepper and from the session statistic. Walk advances about thirty frames per requested second
 * and taps at corners, counting its taps in a static field. The static data folder lets
 * Play(false) restart on the last run's saves. The last tests build objects directly to check
 * generation, the tile search, appear timing and the speed ramp.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameGUI;
using Host;
using Level.Generator;
using Mechanic.Controller;
using Mechanic.Geometry;
using UnityEngine;
using Xunit;
using State = Mechanic.Controller.HeroControllerStepper.State;

namespace Game.Tests
{
    // Jobs 3, 4, 5, 7, 9, 10, 11 of shared/PLAYER.md through the player's game scene and commands, then the
    // rules they rest on.
    public class GameplayJobsTests
    {
        /// <summary>
        /// Folder for saved data handed to Program.Start; a fresh Play makes a new one, while
        /// Play(false) keeps the previous folder so the next start reads what the last run saved.
        /// </summary>
        static string data;

        // The game scene, the chapter select, then Play on chapter 1: level 1 (or the saved level).
        static void Play(bool fresh = true)
        {
            Player.Clear();
            // A fresh process: no saved stats in memory either.
            ScreenChapterSelect._usrStats = new Mechanic.UserStats();
            // The "N" format gives 32 hex digits with no dashes, so each fresh run gets its own
            // empty folder under the temp path.
            if (fresh) data = Path.Combine(Path.GetTempPath(), "gameplay-jobs-" + Guid.NewGuid().ToString("N"));
            Program.Start(1, data);
            // The first wait lets the chapter select come up before the click, and the second lets
            // the level load; button index 0 is chapter 1.
            Commands.Run("wait 2.1");
            Commands.Run("click Screen.ChapterSelect OnChapterButtonClick 0");
            Commands.Run("wait 3");
        }

        static string Look() => Commands.Run("look");
        /// <summary>
        /// A direct cast, so it throws if the controller is another type or GameProcessor.Instance
        /// is null; Walk uses `as` with null checks instead, because it also runs while no hero is
        /// present.
        /// </summary>
        static HeroControllerStepper Hero => (HeroControllerStepper)GameProcessor.Instance.HeroController;
        static Mechanic.SessionStatistic Session => GameProcessor.Instance.SessionStat;
        static Vector3 At => Hero.HeroModel.transform.position;

        /// <summary>
        /// Matches on x and z within 0.3 and ignores height, and counts only active blocks, so a
        /// block at (0, 0, 3) matches the point (0.2, 5, 3.1), while a block hidden outside the
        /// spawn radius reads as no tile.
        /// </summary>
        static bool Tile(Vector3 p) => Player.Objects.Any(g => g.activeInHierarchy && g.GetComponent<Block>() is Block b
            && Mathf.Abs(b.transform.position.x - p.x) < 0.3f && Mathf.Abs(b.transform.position.z - p.z) < 0.3f);

        // Runs frames as a player would play: a tap on each tile where the path turns (no tile ahead, one
        // beside), until `until` holds or the time is up.
        static int taps;
        /// <summary>
        /// The loop allows seconds * 30 iterations, so Walk(6f) runs at most 180, and it checks
        /// `until` before each one.
        /// </summary>
        static void Walk(float seconds, Func<bool> until = null, bool turn = true)
        {
            // Remembers the last surface tapped on, so a corner gets one tap while the hero is
            // still on that tile.
            Surface4 tapped = null;
            // A null `until` counts as never met, so the walk then runs for the full time.
            for (int i = 0; i < seconds * 30 && !(until?.Invoke() ?? false); i++)
            {
                // The processor or the hero model can be missing, for example after a fall, when
                // the hero model is null.
                var hero = GameProcessor.Instance == null ? null : GameProcessor.Instance.HeroController as HeroControllerStepper;
                // Only a walking hero's current surface counts; in any other state the iteration
                // just advances a frame.
                var s = hero != null && hero.HeroModel != null && hero.GetCurrentState() == State.Walking ? hero.CurrentIntersection?.Surface : null;
                if (turn && s != null && s != tapped)
                {
                    var p = s.Geometry.Block.transform.position;
                    var t = hero.HeroModel.transform;
                    // Example: on the block at (0, 0, 3) facing +z, with no tile at (0, 0, 4) but
                    // one at (1, 0, 3), the path turns, so Walk taps.
                    if (!Tile(p + t.forward) && (Tile(p + t.right) || Tile(p - t.right)))
                    {
                        tapped = s;
                        taps++;
                        Commands.Run("tap");
                        // A tapping iteration runs no Frames call of its own but still counts
                        // toward the frame limit.
                        continue;
                    }
                }
                Commands.Frames(1);
            }
        }

        // A tap, then a walk with no taps until the hero falls off the path.
        static void TapAndFall(float seconds)
        {
            Commands.Run("tap");
            // Taps stay off, so the hero keeps walking straight until it is FallingDead or the
            // time runs out.
            Walk(seconds, () => Hero.GetCurrentState() == State.FallingDead, false);
        }

        // The patterns spawned so far, in order.
        static string[] Spawned() => GameProcessor.Instance.LevelGen.GetComponentsInChildren<Pattern>(true).Select(p => p.name).ToArray();

        [Fact]
        public void Job3_LevelGeneratesByTagsNearTheHeroAndRepeats()
        {
            Play();
            var first = Spawned();
            // The first spawn is the start pattern; every later one must be a middle or checkpoint
            // pattern of "Patterns01".
            Assert.Equal("Bed:0000", first[0]);
            var middle = PatternProvider.Instance.GetFiltered("Patterns01", GameContent.Middle1 + " or checkpoint").Select(m => m.Name).ToList();
            Assert.All(first.Skip(1), n => Assert.Contains(n.Split(':')[0], middle));
            // The start pattern appeared whole; other blocks appear within the radius of the hero's tile.
            var blocks = GameProcessor.Instance.LevelGen.GetComponentsInChildren<Block>(true);
            // Each block is active exactly when it belongs to the start pattern or its home
            // position (initial local position plus pattern position) lies within 9.9 of the
            // origin, so a block's animation offset does not change the result.
            Assert.All(blocks, b => Assert.Equal(b.Pattern.name == "Bed:0000" || (b.InitialLocalPosition + b.Pattern.transform.position).magnitude < 9.9f, b.gameObject.activeSelf));
            // At least one block must be hidden, so the radius really leaves some blocks out.
            Assert.Contains(blocks, b => !b.gameObject.activeSelf);
            // The decor stream tints the start pattern's tiles: they differ, and repeat by seed.
            var tints = Tints();
            Assert.True(tints.Distinct().Count() > 1);

            Commands.Run("tap");
            Walk(6f);
            var later = Spawned();
            Assert.True(later.Length > first.Length);
            // Spawning only appends: the first spawns keep their names and order as a prefix.
            Assert.Equal(first, later.Take(first.Length));
            // Blocks may have been destroyed by now, hence the null check; every block left within
            // 5 of the hero must be shown.
            Assert.All(blocks.Where(b => b != null && (b.transform.position - At).magnitude < 5f), b => Assert.True(b.gameObject.activeSelf));

            // A second fresh start on a new folder must give the same patterns and tints.
            Play();
            Assert.Equal(first, Spawned());
            Assert.Equal(tints, Tints());
        }

        /// <summary>
        /// Order follows GetComponentsInChildren, so two runs compare the colours tile by tile.
        /// </summary>
        static Color[] Tints() => GameProcessor.Instance.LevelGen.GetComponentsInChildren<Block>(true).Where(b => b.Pattern.name == "Bed:0000")
            .Select(b => b.TileModel.GetComponent<MeshRenderer>().material.color).ToArray();

        [Fact]
        public void Job4_HeroSleepsWakesWalksTurnsAndSpeedsUp()
        {
            Play();
            Assert.Contains("state Sleeping", Look());
            Commands.Run("tap");
            Commands.Run("wait 0.5");
            // Half a second after the tap the hero is still waking, and 1.1 seconds after it the
            // hero is walking.
            Assert.Equal(State.WakingUp, Hero.GetCurrentState());
            Commands.Run("wait 0.6");
            Assert.Contains("state Walking", Look());
            // Speed at the start of the walk, used as the baseline for the later speed-up.
            float speed = Hero.GetSpeedProcessor().CurrentSpeed;
            // Paths go +z then +x: at the first corner a tap turns the hero toward the tile on its right.
            taps = 0;
            // A stepped tile shakes: it dips under its block and comes back.
            bool shook = false;
            Walk(20f, () =>
            {
                // The dip is brief, so it is collected over every frame with |= instead of checked
                // once at the end.
                shook |= GameProcessor.Instance.LevelGen.GetComponentsInChildren<Block>().Any(b => b.TileModel.localPosition.y < -0.01f);
                // Stops right after Walk's first corner tap.
                return taps == 1;
            });
            Assert.True(shook);
            var corner = Hero.CurrentIntersection.Block.transform.position;
            // A dot product above 0.99 means the hero faces within about 8 degrees of +x.
            Assert.True(Vector3.Dot(Hero.HeroModel.transform.forward, Vector3.right) > 0.99f);
            Walk(1f, null, false);
            // One second later the hero is more than a unit past the corner and still walking, so
            // the turn led onto real tiles.
            Assert.True(At.x > corner.x + 1f && Hero.GetCurrentState() == State.Walking);
            Assert.True(Session.HeroStepCountMade >= 8);
            Assert.True(Hero.GetSpeedProcessor().CurrentSpeed > speed);
        }

        [Fact]
        public void Job5_FallShowsMessageDropsBlocksAndRestarts()
        {
            Play();
            TapAndFall(10f);
            // One frame after the fall the main text already shows the fall message.
            Commands.Frames(1);
            Assert.Contains("text MainText: \"You woke up\"", Look());
            Commands.Run("wait 2.1");
            Assert.Contains(GameProcessor.Instance.LevelGen.GetComponentsInChildren<Block>(), b => b.BlockAnimation.IsFalling());
            // About 2.1 seconds after the fall, blocks are falling and the hero model is gone.
            Assert.Null(Hero.HeroModel);
            Commands.Run("wait 4");
            Assert.Equal(2, StateGameplay.SessionStatCrossCutting.SessionRestartCount);
            // After the restart the new hero stands idle on the start pattern with its step count
            // back at zero.
            Assert.Equal("Bed:0000", Hero.CurrentIntersection.Pattern.name);
            Assert.Equal(State.IdleStanding, Hero.GetCurrentState());
            Assert.Equal(0, Session.HeroStepCountMade);
            // Only the new hero's beat follows the song manager's beats.
            var beats = (Delegate)typeof(NSLSongManager).GetField("allTrackEvents", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Single(beats.GetInvocationList());

            // Quit from the pause screen once the fallen hero is gone.
            Commands.Run("wait 2");
            TapAndFall(10f);
            Commands.Run("wait 2.1");
            // The second fall also removes the hero model before the pause and quit clicks.
            Assert.Null(Hero.HeroModel);
            Commands.Run("click Screen.HUD OnPauseButtonTap");
            Commands.Run("click Screen.Pause OnQuitButtonClick");
            Commands.Run("wait 1");
            Assert.Contains("state: StateChapterSelect", Look());
        }

        [Fact]
        public void Job7_CheckpointSavesAndHeroRespawnsOnItReplayingTheSamePatterns()
        {
            Play();
            Commands.Run("tap");
            // Returns the Checkpoint on the hero's current pattern, or null off a checkpoint.
            Checkpoint Reached() => Hero.CurrentIntersection.Pattern.GetComponent<Checkpoint>();
            // Stops once the hero is on a checkpoint pattern and has just stepped off its spawning
            // surface.
            Walk(40f, () => Reached() != null && Hero.PrevIntersection.Surface == Reached().SpawningSurface);
            var state = (StateGameplay)AppStateManager.Instance.GetState(typeof(StateGameplay));
            int saved = state.SavedSessionStat.HeroStepCountMade;
            // The saved count is at least 7 and below the current count, so it was taken at the
            // checkpoint and not updated after it.
            Assert.InRange(saved, 7, Session.HeroStepCountMade - 1);
            // A tap where no tile is beside turns the hero off the path.
            TapAndFall(5f);
            // No taps, so this only lets time pass until the generator has spawned an End pattern.
            Walk(10f, () => Spawned().Last().StartsWith("End"), false);
            // The spawned names from the first checkpoint onward are the ones the respawned hero
            // must replay.
            var before = Spawned().SkipWhile(n => !n.StartsWith("Checkpoint")).ToArray();
            Commands.Run("wait 6.5");
            var checkpoint = Reached();
            // The hero respawns on the first checkpoint spawned, on its spawning surface, standing
            // idle.
            Assert.Equal(before[0], checkpoint.name);
            Assert.Same(checkpoint.SpawningSurface, Hero.CurrentIntersection.Surface);
            Assert.Equal(State.IdleStanding, Hero.GetCurrentState());
            // The step count returns to the value saved at the checkpoint.
            Assert.Equal(saved, Session.HeroStepCountMade);
            Assert.Equal(2, StateGameplay.SessionStatCrossCutting.SessionRestartCount);
            Commands.Run("tap");
            Walk(30f, () => Spawned().Length >= before.Length);
            // After the respawn the same pattern names spawn again in the same order.
            Assert.Equal(before, Spawned().Take(before.Length));
        }

        [Fact]
        public void Job9_ArrowKeyTurnsTheCameraWithTimeFrozen()
        {
            Play();
            Commands.Run("tap");
            Commands.Run("wait 2");
            Commands.Run("key LeftArrow");
            var at = At;
            // The arrow key freezes time at once.
            Assert.Equal(0f, Time.timeScale);
            Commands.Run("wait 0.3");
            // Time stays frozen through 0.3 seconds of waiting, so the hero does not move.
            Assert.Equal(at, At);
            Commands.Run("wait 0.3");
            Assert.Equal(1f, Time.timeScale);
            // After 0.6 seconds time runs again and the camera's yaw is 270 when rounded to one
            // decimal place.
            Assert.Equal(270f, CameraController.Instance.transform.eulerAngles.y, 1);
            Commands.Run("key UpArrow");
            Commands.Run("wait 0.6");
            // Up arrow then rolls the camera to 270 about z.
            Assert.Equal(270f, CameraController.Instance.transform.eulerAngles.z, 1);
        }

        [Fact]
        public void Job10_PauseStopsTimeAndItsButtonsWork()
        {
            Play();
            Commands.Run("tap");
            Commands.Run("wait 2");
            Commands.Run("click Screen.HUD OnPauseButtonTap");
            var at = At;
            var state = Hero.GetCurrentState();
            var steps = Session.HeroStepCountMade;
            var facing = Hero.HeroModel.transform.forward;
            // The pause screen takes the tap.
            Commands.Run("tap");
            Commands.Run("wait 1");
            // The pause screen sits on top of the HUD after the tap, and time is stopped.
            Assert.Contains("screens: Screen.HUD > Screen.Pause", Look());
            Assert.Equal(0f, Time.timeScale);
            // Nothing about the hero changes while paused, so exact vector comparisons hold.
            Assert.Equal(at, At);
            Assert.Equal(state, Hero.GetCurrentState());
            Assert.Equal(steps, Session.HeroStepCountMade);
            Assert.Equal(facing, Hero.HeroModel.transform.forward);
            Commands.Run("click Screen.Pause OnSoundButtonClick");
            Commands.Run("click Screen.Pause OnMusicButtonClick");
            // Both toggles switch off and their labels say so.
            Assert.Contains("text Off: \"Sound off\"", Look());
            Assert.Contains("text Off: \"Music off\"", Look());
            Commands.Run("click Screen.Pause OnResumeButtonClick");
            Commands.Run("wait 0.5");
            Assert.Equal(1f, Time.timeScale);
            // After resume, time runs, the hero has moved and keeps its state.
            Assert.NotEqual(at, At);
            Assert.Equal(state, Hero.GetCurrentState());

            Commands.Run("click Screen.HUD OnPauseButtonTap");
            Commands.Run("click Screen.Pause OnRestartButtonClick");
            Commands.Run("wait 1");
            // One restart from the pause screen counts as 1, and the new hero sleeps with time
            // running.
            Assert.Equal(1, StateGameplay.SessionStatCrossCutting.SessionRestartCount);
            Assert.Contains("state Sleeping", Look());
            Assert.Equal(1f, Time.timeScale);

            // Quit, tapped twice while the fall's message fades in: one quit, and the message stays hidden.
            TapAndFall(10f);
            Commands.Frames(1);
            Commands.Run("click Screen.HUD OnPauseButtonTap");
            Commands.Run("click Screen.Pause OnQuitButtonClick");
            // The second quit click comes before the wait, while the first quit may still be in
            // progress.
            Commands.Run("click Screen.Pause OnQuitButtonClick");
            Commands.Run("wait 1");
            var look = Look();
            Assert.Contains("state: StateChapterSelect", look);
            // The newline after Screen.ChapterSelect ensures no other screen follows it on the
            // stack.
            Assert.Contains("screens: Screen.ChapterSelect" + Environment.NewLine, look);
            Assert.Contains("text MainText: \"You woke up\" (transparent)", look);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void Job11_WinShowsWonScreenAndTheNextLevelIsSaved()
        {
            Play();
            Commands.Run("tap");
            // Stops when the hero stands idle on the End pattern.
            Walk(30f, () => Hero.CurrentIntersection.Pattern.name.StartsWith("End") && Hero.GetCurrentState() == State.IdleStanding);
            Commands.Run("wait 4.9");
            Assert.DoesNotContain("Screen.Won", Look());
            // The won screen comes up between 4.9 and 5.1 seconds after that.
            Commands.Run("wait 0.2");
            var look = Look();
            Assert.Contains("screens: Screen.HUD > Screen.Won", look);
            Assert.True(Session.Score > 0);
            Assert.Contains("text ScoreValue: \"" + Session.Score + "\"", look);
            // One Star object, Star1 to Star3, is shown for each star earned.
            Assert.Equal(Session.Stars, Enumerable.Range(1, 3).Count(i => Commands.Find("Star" + i) != null));
            Assert.Equal(0f, Time.timeScale);
            // Winning writes the UserStats string that the next start reads.
            Assert.Contains("\"Y\":1", PlayerPrefs.GetString("UserStats"));
            Commands.Run("click Screen.Won OnPlayButtonClick");
            Commands.Run("wait 1");
            Assert.Contains("state: StateChapterSelect", Look());

            // The next start of the player reads the saved index and plays level 2.
            Play(false);
            // In-memory stats were reset by Play, so level 2 can only come from the saved data.
            Assert.Equal("Level_1_2", GameProcessor.Instance.LevelGen.LevelConfig.name);
        }

        // The next tile is found by projecting the surfaces with the game camera and testing the point
        // against each projected polygon.
        [Fact]
        public void ScreenSpaceSearchFindsTheTileUnderAPoint()
        {
            Play();
            var cam = Camera.main;
            // The surfaces are gathered once with the game camera and reused by each query below.
            var surfaces = GameMath.GetSurfaces(cam, GameMath.SurfaceOptions.FacedToCamera, GameMath.SurfaceOptions.Falling | GameMath.SurfaceOptions.Appearing | GameMath.SurfaceOptions.Small);
            // Shadows the static At; queries are made at height 0.5 above the given x and z.
            Surface4 At(float x, float z) => GameMath.GetFirstSurfaceWithinRadius(cam, new Vector3(x, 0.5f, z), surfaces);
            Assert.Equal(new Vector3(0f, 0f, 3f), At(0f, 3f).Geometry.Block.transform.position);
            // A point 0.4 off in both x and z still falls on the tile at (0, 0, 3).
            Assert.Equal(new Vector3(0f, 0f, 3f), At(0.4f, 2.6f).Geometry.Block.transform.position);
            // No tile lies under a point at x = -1.
            Assert.Null(At(-1f, 3f));
            Assert.Equal(Vector3.up, At(0f, 1f).GetWorldNormal());
            Assert.True(At(0f, 1f).IsFacedToCamera(cam));
            // Exactly three surfaces lie within 1.2 of the point above (0, 0, 2).
            Assert.Equal(3, GameMath.GetNeighbours(new Vector3(0f, 0.5f, 2f), 1.2f, cam).Count);
        }

        [Fact]
        public void ChunkDistributionFollowsTheConfigAndTheSeed()
        {
            Play();
            foreach (var level in new[] { GameContent.Chapters()[0].Levels[0], GameContent.Chapters()[0].Levels[1] })
            {
                // Checks the second chunk config of each of chapter 1's first two levels.
                var chunk = level.Data.ChunkConfigs[1];
                LevelGeneratorStateData.CreateData(chunk, out var a, new GameLib.Random.RandomHelper(-1));
                LevelGeneratorStateData.CreateData(chunk, out var b, new GameLib.Random.RandomHelper(-1));
                var names = a._patternDistribution.Select(d => d.PatternMeta.Name).ToArray();
                // Two generators built with the same seed, -1, must give the same pattern list.
                Assert.Equal(names, b._patternDistribution.Select(d => d.PatternMeta.Name));
                var min = (int)chunk.Distribution[0].PatternCount.Min + 2;
                // Example: a first distribution with Min 5 gives a min of 7, so between 7 and 9
                // patterns.
                Assert.InRange(names.Length, min, min + 2);
                // Each list holds exactly one checkpoint.
                Assert.Single(names, "Checkpoint");
                Assert.Contains(a._patternDistribution, d => d.ChunkDistributionConfig == chunk.Distribution[2] && d.PatternMeta.Tags.HasTag(chunk.Distribution[2].TagExpression));
                Assert.All(a._patternDistribution.Where(d => d.PatternMeta.Name != "Checkpoint"),
                    d => Assert.Contains(d.PatternMeta.Tags[0].Name, chunk.Distribution[0].TagExpression));
            }
        }

        [Fact]
        public void TransparentAppearStartsAfterItsDelay()
        {
            Play();
            var root = Patterns.Pattern("Glass", "");
            Build.Set(root.GetComponent<Pattern>(), "appearType", AppearAnimation.AppearType.Transparent);
            var block = Patterns.Block(root, Vector3.zero);
            var tile = block.TileModel.GetComponent<MeshRenderer>();
            // The geometry renderer is given the tile's material too.
            block.GetComponentInChildren<Geometry>(true).GetComponent<MeshRenderer>().sharedMaterial = tile.sharedMaterial;
            Build.Wake();
            block.Init();
            block.InitAppear();
            block.StartAppear(1f, 0.5f, 0f);
            Commands.Run("wait 0.9");
            // Alpha is still 0 at 0.9 seconds and has reached exactly 1 by 1.8 seconds, when the
            // block reports it has appeared.
            Assert.Equal(0f, tile.material.color.a);
            Commands.Run("wait 0.9");
            Assert.Equal(1f, tile.material.color.a);
            Assert.True(block.HasAppeared);
        }

        [Fact]
        public void SpeedRampsOverEachLevelsStepsThenMovesUp()
        {
            Player.Clear();
            var go = new GameObject("Speed");
            // Unity runs Awake on an inactive object only once it is activated, so the component
            // sees BaseSpeed and Speeds when it wakes.
            go.SetActive(false);
            var speed = go.AddComponent<HeroStepSpeedProcessor>();
            speed.BaseSpeed = 2f;
            speed.Speeds = new[] { new HeroStepSpeedProcessor.SpeedDescriptor { StepCount = 10, SpeedMultiplier = 1f }, new HeroStepSpeedProcessor.SpeedDescriptor { StepCount = -1, SpeedMultiplier = 1.5f } };
            go.SetActive(true);
            // 0.5 is 1 / BaseSpeed at speed 2.
            Assert.Equal(0.5f, speed.GetTimeLinear(), 3);
            var seen = Enumerable.Range(0, 13).Select(i => { speed.Handle(new Events.Gameplay.EventHeroOnAttachedSurface()); return speed.CurrentSpeed; }).ToArray();
            // The speed after i + 1 steps is 2 + 0.1 * i, reaching 3 = 2 * 1.5 at the tenth value;
            // that is 1 more speed over 10 steps.
            for (int i = 0; i <= 10; i++) Assert.Equal(2f + 0.1f * i, seen[i], 3);
            Assert.Equal(1, speed.Level);
            Assert.Equal(3f, seen[12], 3);
            // At level 1 the speed stays 3, so the time is 1/3.
            Assert.Equal(1f / 3f, speed.GetTimeLinear(), 3);

            // A level that is never left, below the last one, keeps its own speed.
            speed.Speeds[0].StepCount = -1;
            speed.SwitchToLevel(0);
            for (int i = 0; i < 3; i++) speed.Handle(new Events.Gameplay.EventHeroOnAttachedSurface());
            // Three more steps at level 0 keep the speed at 2.
            Assert.Equal(2f, speed.CurrentSpeed, 3);
        }

    }
}
