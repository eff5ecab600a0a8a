/*
 * Holds the full state of level generation as a struct and builds each chunk's plan of which
 * patterns to spawn. CreateData starts a fresh state at the origin. UpdateData moves an existing
 * state to a new chunk while keeping its positions and global counters. Both reseed five random
 * streams from an independent generator, then call PreparePatternDistribution, which draws a
 * pattern count for each rule, picks one pattern per slot and shuffles the slots. SpawnPattern
 * later reads the slots in order through _nextInDistributionPointer.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Mechanic.Geometry;
using Alg;

namespace Level.Generator {
public struct LevelGeneratorStateData {
    // +->marker
    // |      |--|                       |--|
    // |      |  |                       |  |
    // |      |  |  |<--dist-ent(s)-->|  |  |
    // |      |  |  +-----------------+  |  |
    // +      |  |  |                 |  |  |
    //       /|\ |  | <--empty space--| |  |
    //        | |  +-----------------+ |  |
    //      start- ---distance-for-level--> #marker
    //      from 
    //     saved
    //     data

    #region fields

    public int PatternsGeneratedGlobal;
    /// <summary>
    /// Resets to zero on each chunk change and is compared with _currentChunkPatternsCount to mark
    /// the chunk done.
    /// </summary>
    public int PatternsGeneratedChunk;
    public int BlocksGenerated;
    /// <summary>
    /// The world point the player has reached; the spawn check measures from here to
    /// MostRightGeometry.
    /// </summary>
    public Vector3 ProgressionPointer;
    /// <summary>
    /// The spawn point for the next pattern, taken from the last pattern's chosen exit.
    /// </summary>
    public Vector3 CurrentExit;
    public Vector3 MostRightGeometry;
    public Vector3 MostLeftGeometry;
    public bool IsChunkFullyGenerated;
    public Pattern LastGeneratedPattern { get; set; }


    #region RandomGenerator  

    /// <summary>
    /// Drives the pattern counts, pattern picks, slot order and entry and exit choices, so every
    /// structural decision follows from its seed.
    /// </summary>
    public GameLib.Random.RandomHelper RandomBlocks;
    public GameLib.Random.RandomHelper RandomVariator;
    public GameLib.Random.RandomHelper RandomPickables;
    /// <summary>
    /// Used only for tile rotation and colour.
    /// </summary>
    public GameLib.Random.RandomHelper RandomDecors;
    public GameLib.Random.RandomHelper RandomEnts;
    public LevelConfigurationData.ChunkConfig CurrentChunkConfig;
    
    #endregion

    #region Distribution

    /// <summary>
    /// Holds one slot per pattern of the current chunk, already shuffled. Its length equals
    /// _currentChunkPatternsCount.
    /// </summary>
    public PatternDistributionItem[] _patternDistribution;
    /// <summary>
    /// Index of the next slot SpawnPattern uses; it resets to zero when a chunk starts.
    /// </summary>
    public int _nextInDistributionPointer;
    public int _currentChunkPatternsCount;

    #endregion Distribution

    #endregion
    
    #region Nested classes

    public struct PatternDistributionItem
    {
        public LevelConfigurationData.ChunkConfig.DistributionConfig ChunkDistributionConfig;
        public PatternProvider.PatternMetaData PatternMeta;
        public List<int> ScoreHolderVariants;
        public List<ScoreTypesDistribution> ScoresPerVariant;
        public struct ScoreTypesDistribution
        {
            public int SmallScoreCount;
            public int MediumScoreCount;
            public int LargeScoreCount;
        }
    }

    #endregion

    #region CreateData

    private static LogChecker _log = new LogChecker(LogChecker.Level.Verbose);
    
    /// <summary>
    /// Builds a zeroed state for the first chunk. The five seeds are drawn from independentRnd in a
    /// fixed order, so the same independent generator state and config give the same seeds.
    /// </summary>
    public static void CreateData(LevelConfigurationData.ChunkConfig config, out LevelGeneratorStateData newData,
        GameLib.Random.RandomHelper independentRnd)
    {
        if (_log.Verbose())
        {
            Debug.Log(@">>>>> LevelGeneratorStateData.CreateData ");
        }

        newData = new LevelGeneratorStateData();
        newData.CurrentChunkConfig = config;
        newData.RandomBlocks = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(config.SeedPatterns));
        newData.RandomVariator =
            new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(config.SeedVariator));
        newData.RandomPickables =
            new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(config.SeedPickables));
        newData.RandomDecors = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(config.SeedDecor));
        newData.RandomEnts = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(config.SeedEnts));

        newData.ProgressionPointer = Vector3.zero;
        newData.CurrentExit = Vector3.zero;
        newData.MostRightGeometry = Vector3.zero;
        newData.MostLeftGeometry = Vector3.zero;
        newData._nextInDistributionPointer = 0;

        PreparePatternDistribution(ref newData, config.Distribution);
    }

    #endregion CreateData

    #region UpdateData

    /// <summary>
    /// Unlike CreateData, this leaves the positions, MostRightGeometry, CurrentExit and the global
    /// counters untouched, so the new chunk carries on from the last exit.
    /// </summary>
    public static void UpdateData(LevelConfigurationData.ChunkConfig chunkConfig, ref LevelGeneratorStateData data,
        GameLib.Random.RandomHelper independentRnd)
    {
        if(_log.Verbose()) Debug.Log(@">>>>> LevelGeneratorStateData.UpdateData");
        data.IsChunkFullyGenerated = false;
        data.CurrentChunkConfig = chunkConfig;
        data.RandomBlocks = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(chunkConfig.SeedPatterns));
        data.RandomVariator = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(chunkConfig.SeedVariator));
        data.RandomPickables = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(chunkConfig.SeedPickables));
        data.RandomDecors = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(chunkConfig.SeedDecor));
        data.RandomEnts = new GameLib.Random.RandomHelper(independentRnd.FromRangeIntInclusive(chunkConfig.SeedEnts));
        // Both counters restart because the plan array is rebuilt for the new chunk.
        data._nextInDistributionPointer = 0;
        data.PatternsGeneratedChunk = 0;
        PreparePatternDistribution(ref data, chunkConfig.Distribution);
    }

    #endregion UpdateData
    
    #region Preparation

    /// <summary>
    /// Example: two rules whose PatternCount draws give 2 and 3 produce 5 slots, the first 2 from
    /// rule A and the next 3 from rule B, and the shuffle then mixes them. A rule whose count is 0
    /// adds no slots.
    /// </summary>
    private static void PreparePatternDistribution(ref LevelGeneratorStateData data,
        LevelConfigurationData.ChunkConfig.DistributionConfig[] distributionConfig)
    {
        data._currentChunkPatternsCount = 0;
        int[] countPatternsPerDistrConfig = new int[distributionConfig.Length];

        int index = 0;
        foreach (var conf in distributionConfig)
        {
            // All counts are drawn before any pattern is picked, so adding a rule changes every
            // later RandomBlocks draw.
            countPatternsPerDistrConfig[index] = data.RandomBlocks.FromRangeIntInclusive(conf.PatternCount);
            data._currentChunkPatternsCount += countPatternsPerDistrConfig[index];
            index++;
        }

        if (_log.Verbose())
        {
            Debug.Log(string.Format(@">>>>> LevelGeneratorStateData.PreparePatternDistribution for {0} patterns. Directory: {1}",
                data._currentChunkPatternsCount, data.CurrentChunkConfig.Directory));
            Debug.Log(@"DistributionConfig >>> ");
            foreach (var cfg in distributionConfig)
            {
                Debug.Log(string.Format(@" > distribution conf: TagExpression: ""{0}"", PatternCount: {1}, ScoresToDistribute: {2}, ScoreDistribution: {3}",
                    cfg.TagExpression, cfg.PatternCount, cfg.ScoresToDistribute, cfg.ScoreDistribution));
            }
        }

        // The array is sized by the total so every rule's slots fit, and it is filled in rule
        // order.
        data._patternDistribution = new PatternDistributionItem[data._currentChunkPatternsCount];

        int currentPatternIndex = 0;
        {
            int currentDistributionIndex = 0;
            foreach (var conf in distributionConfig)
            {
                int currentPatternsCount = countPatternsPerDistrConfig[currentDistributionIndex++];
                int currentScoresToDistribute = conf.ScoresToDistribute;

                if (_log.Verbose()) Debug.Log(string.Format(@"Patterns count: {0}, scores to distribute: {1} ", currentPatternsCount, currentScoresToDistribute));

                for (int patternIndex = 0; patternIndex < currentPatternsCount; patternIndex++)
                {
                    PrepareDistributionItemForPattern(ref data, conf,
                        ref data._patternDistribution[currentPatternIndex], ref currentScoresToDistribute);

                    currentPatternIndex++;
                }
            }

            // The shuffle uses RandomBlocks, so the order of rules in the config does not set the
            // spawn order.
            data.RandomBlocks.Shuffle(data._patternDistribution);
            if (_log.Verbose())
            {
                Debug.Log("patDistribution for current chunk: ");
            }
        }
    }

    /// <summary>
    /// Picks a pattern for one slot: it filters the provider's patterns by the chunk directory and
    /// the rule's tag expression, shuffles the result and takes one with RandomBlocks. Each call
    /// uses up draws, so later picks depend on how many slots came before.
    /// </summary>
    private static void PrepareDistributionItemForPattern(ref LevelGeneratorStateData data,
        LevelConfigurationData.ChunkConfig.DistributionConfig distributionConfig,
        ref PatternDistributionItem distrItem, ref int scoresToDistribute)
    {
        distrItem.ChunkDistributionConfig = distributionConfig;
        var filtered = PatternProvider.Instance.GetFiltered(data.CurrentChunkConfig.Directory, distributionConfig.TagExpression, -1);
        PatternProvider.PatternMetaData[] array = filtered.ToArray();
        data.RandomBlocks.Shuffle(array);
        distrItem.PatternMeta = data.RandomBlocks.FromArray(array);
    }

    
    #endregion Preparation
}
}
