// The game's content built in code: level configurations, the gameplay prefabs, and (with the gameplay
// issue) the patterns registered in Resources under "Patterns/<Directory>/<Name>".
using System.Collections.Generic;
using Level.Generator;
using Mechanic.Controller;
using UnityEngine;
using ChunkConfig = Level.Generator.LevelConfigurationData.ChunkConfig;
using Range = GameLib.Random.Range;

namespace Host
{
    public static class GameContent
    {
        // Chapter 1 with two levels; chapter 2 has none yet (its button opens Coming soon).
        public static LevelConfigContainer.ChapterSet[] Chapters()
        {
            return new[]
            {
                new LevelConfigContainer.ChapterSet { Levels = new[] { Level("Level_1_1", 11, "straight or turn"), Level("Level_1_2", 12, "straight or turn or pickup") } },
                new LevelConfigContainer.ChapterSet { Levels = new LevelConfiguration[0] },
            };
        }

        // Three chunks: the start pattern, middle patterns picked by tag expression, the end pattern.
        static LevelConfiguration Level(string name, int seed, string middle)
        {
            var level = ScriptableObject.CreateInstance<LevelConfiguration>();
            level.name = name;
            level.Data = new LevelConfigurationData
            {
                Remarks = name,
                ChunkConfigs = new List<ChunkConfig>
                {
                    Chunk("Start", seed, Group("start", 1, 1, 0, ScoreDistributionStrategy.NoScores)),
                    Chunk("Patterns01", seed, Group(middle, 4, 6, 20, ScoreDistributionStrategy.RandomDensity)),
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

        // The prefabs StateGameplay instantiates. The hero model, the parallax background and the
        // environment's commands and sounds come with the gameplay issue.
        public static void Gameplay(StateGameplay state)
        {
            state.PrefabGame = Build.Prefab(Build.Go("Game", null, typeof(GameProcessor)));
            var generator = Build.Add<LevelGenerator>("LevelGenerator");
            generator.SpawningRadius = 12f;
            generator.AppearingRadius = 8f;
            generator.DestroyingRadius = 16f;
            state.PrefabLevelGenerator = Build.Prefab(generator.gameObject);
            var hero = Build.Go("HeroController");
            var speed = hero.AddComponent<HeroStepSpeedProcessor>();
            speed.BaseSpeed = 2f;
            speed.Speeds = new[] { Speed(10, 1f), Speed(20, 1.5f), Speed(-1, 2f) };
            hero.AddComponent<HeroControllerStepper>().TransitionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            state.PrefabHeroController = Build.Prefab(hero);
            state.PrefabEnvironmentManager = Build.Prefab(Build.Go("EnvironmentManager", null, typeof(EnvironmentManager)));
            state.PrefabAffectManager = Build.Prefab(Build.Go("AffectManager", null, typeof(AffectManager)));
        }

        static HeroStepSpeedProcessor.SpeedDescriptor Speed(int steps, float multiplier)
        {
            return new HeroStepSpeedProcessor.SpeedDescriptor { StepCount = steps, SpeedMultiplier = multiplier };
        }
    }
}
