/*
 * Defines the level asset: an ordered list of chunk configs. Each config holds seed ranges for
 * five random streams, a pattern directory and distribution rules that choose patterns by tag. The
 * helper walks that list to find the chunk after the current one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Level.Generator {
[CreateAssetMenu(fileName = "Level.asset")]
public class LevelConfiguration : ScriptableObject
{
    public LevelConfigurationData Data;
}

[Serializable]
public class LevelConfigurationData
{
    [Serializable]
    public class ChunkConfig
    {
        [Serializable]
        public class DistributionConfig
        {
            /// <summary>
            /// This tag filter is passed to the pattern provider when choosing each pattern for
            /// this rule.
            /// </summary>
            public string TagExpression;
            public GameLib.Random.Range PatternCount;
            public int ScoresToDistribute;
            public ScoreDistributionStrategy ScoreDistribution;

            public override string ToString()
            {
                return string.Format(@"TagExpression:{0}|PatternCount:{1}|ScoresToDistribute:{2}|ScoreDistribution:{3}",
                    TagExpression, PatternCount, ScoresToDistribute, ScoreDistribution);
            }
        }

        [Header("Seeds")] 
        public GameLib.Random.Range SeedPatterns; 
        public GameLib.Random.Range SeedVariator; 
        public GameLib.Random.Range SeedPickables; 
        public GameLib.Random.Range SeedDecor; 
        public GameLib.Random.Range SeedEnts;
        [Header("Patterns")]
        public GameLib.Random.Range PatternGeneration; // unused

        public string Directory;
        public string[] SpecificPatterns; // unused

        [Header("Distribution")]
        public DistributionConfig[] Distribution;
    }

    
    public string Remarks;
    public List<ChunkConfig> ChunkConfigs;
}


public static class LevelConfigurationHelper
{
    /// <summary>
    /// Returns the config after the given one in ChunkConfigs, or null when the given one is last
    /// or not in the list. In test mode it returns the same config, so generation stays in one
    /// chunk.
    /// </summary>
    public static LevelConfigurationData.ChunkConfig GetNextChunkConfig(this LevelConfiguration levConfiguration, LevelConfigurationData.ChunkConfig chunkConfig)
    {
        if (PatternProvider.Instance.IsInTestMode())
        {
            return chunkConfig;
        }
        bool process = false;
        foreach (var currChunk in levConfiguration.Data.ChunkConfigs)
        {
            if (process) return currChunk;
            // Configs are matched by reference, so the argument must be an element of this asset's
            // list.
            if (currChunk == chunkConfig) process = true;
        }

        return null;
    }
}
}
