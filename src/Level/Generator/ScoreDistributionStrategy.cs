/*
 * Names five score distribution choices for the level generator.
 */
namespace Level.Generator {
    public enum ScoreDistributionStrategy { RandomDensity, Variants, LowDensity, HighDensity, NoScores }
}
