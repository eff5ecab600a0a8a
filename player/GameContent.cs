// The game's content built in code: level configurations, the patterns they pick (registered in
// Resources under "Patterns/<Directory>/<Name>"), the gameplay prefabs and the pause and won screens.
using System.Collections.Generic;
using GameGUI;
using Level.Generator;
using Mechanic;
using Mechanic.Controller;
using Mechanic.Geometry;
using UnityEngine;
using UnityEngine.Audio;
using ChunkConfig = Level.Generator.LevelConfigurationData.ChunkConfig;
using Range = GameLib.Random.Range;

namespace Host
{
    public static class GameContent
    {
        // Middle chunk tag expressions: level 1 takes pickups, level 2 also mechanics; each middle
        // chunk has besides one checkpoint and one pattern of its own tag (pickup, mechanic) for sure.
        public const string Middle1 = "straight or turn or pickup", Middle2 = "straight or turn or mechanic or pickup";

        // Chapter 1 with two levels; chapter 2 has none yet (its button opens Coming soon).
        public static LevelConfigContainer.ChapterSet[] Chapters()
        {
            return new[]
            {
                new LevelConfigContainer.ChapterSet { Levels = new[] { Level("Level_1_1", 11, Middle1, 4, "pickup"), Level("Level_1_2", 12, Middle2, 6, "mechanic") } },
                new LevelConfigContainer.ChapterSet { Levels = new LevelConfiguration[0] },
            };
        }

        // Three chunks: the start pattern, middle patterns picked by tag expression, the end pattern.
        static LevelConfiguration Level(string name, int seed, string middle, int count, string sure)
        {
            var level = ScriptableObject.CreateInstance<LevelConfiguration>();
            level.name = name;
            level.Data = new LevelConfigurationData
            {
                Remarks = name,
                ChunkConfigs = new List<ChunkConfig>
                {
                    Chunk("Start", seed, Group("start", 1, 1, 0, ScoreDistributionStrategy.NoScores)),
                    Chunk("Patterns01", seed, Group(middle, count, count + 2, 20, ScoreDistributionStrategy.RandomDensity), Group("checkpoint", 1, 1, 0, ScoreDistributionStrategy.NoScores), Group(sure, 1, 1, 0, ScoreDistributionStrategy.NoScores)),
                    Chunk("End", seed, Group("end", 1, 1, 0, ScoreDistributionStrategy.NoScores)),
                },
            };
            return level;
        }

        // A seed range of one value makes the chunk repeat exactly.
        static ChunkConfig Chunk(string directory, int seed, params ChunkConfig.DistributionConfig[] groups)
        {
            var s = new Range(seed, seed);
            return new ChunkConfig
            {
                SeedPatterns = s, SeedVariator = s, SeedPickables = s, SeedDecor = s, SeedEnts = s,
                PatternGeneration = new Range(0, 0), Directory = directory, SpecificPatterns = new string[0],
                Distribution = groups,
            };
        }

        static ChunkConfig.DistributionConfig Group(string tags, int min, int max, int scores, ScoreDistributionStrategy strategy)
        {
            return new ChunkConfig.DistributionConfig { TagExpression = tags, PatternCount = new Range(min, max), ScoresToDistribute = scores, ScoreDistribution = strategy };
        }

        // The patterns of the levels (every scene that plays a level registers them). Paths go along +z and +x; where a pattern's path turns, or the
        // next pattern starts across, the hero needs a tap.
        public static void RegisterPatterns()
        {
            var start = Patterns.Pattern("Bed", "start");
            var bed = Patterns.Path(start, "zzzzz")[0];
            Build.Go("Bed", bed.transform).At(0f, 0.5f, 0f);
            Patterns.Register("Start", start);

            foreach (var p in new[] { ("StraightZ", "straight", "zzz"), ("StraightX", "straight", "xxx"), ("TurnRight", "turn", "zzxx"), ("TurnLeft", "turn", "xxzz") })
            {
                var pattern = Patterns.Pattern(p.Item1, p.Item2);
                Patterns.Path(pattern, p.Item3);
                Patterns.Register("Patterns01", pattern);
            }
            Patterns.Register("Patterns01", CheckpointPattern());

            // The end: the last tile stops the hero, takes its control and plays the ending.
            var end = Patterns.Pattern("End", "end");
            var last = Patterns.Path(end, "zzz")[3].Surface().gameObject;
            Patterns.Trigger<TriggerAttachSurface>(last, 1, Patterns.Intent<IntentHeroDisableControl>(last), Patterns.Intent<IntentHeroStop>(last), Patterns.Intent<IntentHeroWin>(last));
            Patterns.Register("End", end);
            // The pickups and mechanics the levels also pick.
            Mechanics.RegisterPatterns();
        }

        // Stepping on its second tile activates it (saves the state); the hero respawns on that tile.
        static GameObject CheckpointPattern()
        {
            var root = Patterns.Pattern("Checkpoint", "checkpoint");
            var blocks = Patterns.Path(root, "zzz");
            var checkpoint = root.AddComponent<Checkpoint>();
            checkpoint.SpawningSurface = blocks[1].Surface();
            var flag = Build.Go("Flag", blocks[1].transform, typeof(Animator)).At(0.3f, 0.5f, 0f);
            var anim = flag.AddComponent<CheckpointAnimation>();
            anim.Animator = flag.GetComponent<Animator>();
            anim.ActivationParticles = flag.AddComponent<ParticleSystem>();
            anim.SfxActivate = Build.Audio("CheckpointActivate", flag.transform);
            anim.SfxRespawn = Build.Audio("CheckpointRespawn", flag.transform);
            anim.SfxWavingFlag = Build.Audio("CheckpointFlag", flag.transform, 2f);
            anim.Animator.AddEvent("Activate", "Activate", 0.5f, "PlayWavingFlag");
            checkpoint.CheckPointAnimation = anim;
            var surface = checkpoint.SpawningSurface.gameObject;
            Patterns.Trigger<TriggerStepSurface>(surface, 1, Patterns.Intent<IntentActivateCheckpoint>(surface, root));
            Patterns.Trigger<TriggerPatternAppeared>(root, 1, Patterns.Intent<IntentCheckpointRespawn>(root, root));
            return root;
        }

        // The prefabs StateGameplay instantiates.
        public static void Gameplay(StateGameplay state)
        {
            state.PrefabGame = Build.Prefab(Build.Go("Game", null, typeof(GameProcessor)));
            var generator = Build.Add<LevelGenerator>("LevelGenerator");
            generator.SpawningRadius = 14f;
            generator.AppearingRadius = 10f;
            generator.DestroyingRadius = 18f;
            state.PrefabLevelGenerator = Build.Prefab(generator.gameObject);
            var hero = Build.Go("HeroController");
            var speed = hero.AddComponent<HeroStepSpeedProcessor>();
            speed.BaseSpeed = 2f;
            speed.Speeds = new[] { Speed(10, 1f), Speed(20, 1.5f), Speed(-1, 2f) };
            var stepper = hero.AddComponent<HeroControllerStepper>();
            stepper.TransitionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            stepper.HeroModelPrefab = HeroModel();
            state.PrefabHeroController = Build.Prefab(hero);
            state.PrefabEnvironmentManager = Build.Prefab(Build.Go("EnvironmentManager", null, typeof(EnvironmentManager)));
            Mechanics.Environment(state.PrefabEnvironmentManager.GetComponent<EnvironmentManager>());
            state.PrefabAffectManager = Build.Prefab(Build.Go("AffectManager", null, typeof(AffectManager)));
            state.PrefabParallaxBackground = Parallax();
        }

        static HeroStepSpeedProcessor.SpeedDescriptor Speed(int steps, float multiplier)
        {
            return new HeroStepSpeedProcessor.SpeedDescriptor { StepCount = steps, SpeedMultiplier = multiplier };
        }

        // The hero: its animator wakes it (the "running" bool set while in "sleeping" sends OnWokeUp
        // after a second), its audio steps with a beat that follows the speed.
        static GameObject HeroModel()
        {
            var root = Build.Go("Hero", null, typeof(HeroModel), typeof(Animator), typeof(AudioListener));
            var model = root.GetComponent<HeroModel>();
            model.HeroAnimationController = root.AddComponent<HeroAnimationController>();
            model.HeroAnimationController.HeroAnimator = root.GetComponent<Animator>();
            model.HeroAnimationController.HeroAnimator.AddEvent("sleeping", "running", 1f, "OnWokeUp");
            var audio = model.HeroAudioController = root.AddComponent<HeroAudioController>();
            audio.Step = Build.Audio("HeroStep", root.transform, 0.2f);
            audio.Tap = Build.Audio("HeroTap", root.transform, 0.2f);
            audio.Fall = Build.Audio("HeroFall", root.transform, 2f);
            var beat = Build.Go("Beat", root.transform, typeof(NSLSongManager));
            audio.Beat = beat.AddComponent<BeatController>();
            var song = beat.GetComponent<NSLSongManager>();
            song.currentSong = new NSLSong { name = "Beat", tracks = new[] { new NSLTrack { fire = new[] { true, false }, stop = new[] { false, false } } } };
            var mixer = new AudioMixer { name = "Beat" };
            mixer.SetFloat("BeatVolume", 0f);
            Build.Set(audio.Beat, "songManager", song);
            Build.Set(audio.Beat, "mixer", mixer);
            Build.Set(audio.Beat, "fadeOutDuration", 1f);
            Build.Set(audio.Beat, "fadeOutCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            var glow = Build.Go("Glow", root.transform, typeof(Light)).At(0f, 1f, 0f);
            var jitter = glow.AddComponent<LightJitter>();
            jitter.JitteringLight = glow.GetComponent<Light>();
            jitter.JitterAmplitude = 0.1f;
            jitter.JitterFrequency = 2f;
            jitter.OriginalIntensity = 1f;
            return Build.Prefab(root);
        }

        // Two background chunks that scroll with the camera.
        static GameObject Parallax()
        {
            var root = Build.Go("ParallaxBackground", null, typeof(ParallaxBackground));
            var layer = Build.Add<ScrollLayer>("Layer", root.transform);
            layer.Speed = 0.5f;
            layer.SwitchDistance = 60f;
            layer.VisibleDistance = 50f;
            for (int i = 0; i < 2; i++)
            {
                var chunk = Build.Add<ScrollChunk>("Chunk", layer.transform);
                chunk.transform.localPosition = new Vector3(i * 40f, -20f, 0f);
                chunk.EnterAnchor = Build.Go("Enter", chunk.transform).transform;
                chunk.ExitAnchor = Build.Go("Exit", chunk.transform).At(40f, 0f, 0f).transform;
            }
            return Build.Prefab(root);
        }

        // Scene objects of the gameplay: the pause and won screens and the holder of mechanic prefabs.
        public static void Scene(Transform gui)
        {
            var pause = Build.Screen<ScreenPause>("Screen.Pause", gui);
            Build.Text("Title", pause.transform, "Paused");
            pause.ButtonStatedSound = Stated("ButtonSound", pause.transform);
            pause.ButtonStatedMusic = Stated("ButtonMusic", pause.transform);
            var won = Build.Screen<ScreenWon>("Screen.Won", gui);
            Build.Text("Title", won.transform, "Level complete");
            won.TextScoreValue = Build.Text("ScoreValue", won.transform);
            won.StarContainer = Build.Ui("Stars", won.transform).AddComponent<StarContainer>();
            won.StarContainer.Stars = new GameObject[3];
            for (int i = 0; i < 3; i++) won.StarContainer.Stars[i] = Build.Image("Star" + (i + 1), won.StarContainer.transform).gameObject;

            var holder = Build.Go("HolderImpl").AddComponent<HolderImpl>();
            var vfx = Build.Go("TeleportVFX", null, typeof(ParticleSystem));
            var tele = vfx.AddComponent<TeleportVFX>();
            tele.Particles = vfx.GetComponent<ParticleSystem>();
            tele.Sfx = Build.Audio("Teleport", vfx.transform);
            holder.Prefabs.Prefabs.Add(Build.Prefab(vfx));
        }

        // A two-state button (on, off): each click shows the next state's object.
        static ButtonStated Stated(string name, Transform parent)
        {
            var b = Build.Ui(name, parent).AddComponent<ButtonStated>();
            b.States = new[] { Build.Text("On", b.transform, name.Substring(6) + " on").gameObject, Build.Text("Off", b.transform, name.Substring(6) + " off").gameObject };
            return b;
        }
    }
}
