/*
 * Drives level generation from a MonoBehaviour. UpdateGenerator queues pointer positions, and each
 * LateUpdate starts at most one GeneratePatterns coroutine from that queue while none is running.
 * That coroutine spawns patterns until the rightmost geometry lies beyond SpawningRadius, moving
 * to the next chunk config when the current chunk is used up. Spawned geometries gather in
 * AppearingGeometries, and LateUpdate reveals their blocks once they come within AppearingRadius
 * of the pointer. Blocks appear one by one, or all at once for patterns with PatternSolidAppear,
 * and the appear callbacks report fully shown patterns to their triggers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mechanic.Geometry;
using UnityEngine;
using Alg;

// Level generator receives markers from processor and generates new patterns if needed

namespace Level.Generator {
public class LevelGenerator : MonoBehaviour 
{
    public LevelConfiguration LevelConfig { get; set; }
    public float SpawningRadius;
    public float AppearingRadius;
    public float DestroyingRadius;
    
    public LevGeneratorState CurrentState = new LevGeneratorState();
    [HideInInspector]
    public List<Geometry> AppearingGeometries = new List<Geometry>();

    /// <summary>
    /// Holds pointer positions waiting for generation. One is taken per frame, and only when no
    /// generation coroutine is running.
    /// </summary>
    private Queue<Vector3> _spawningUpdates = new Queue<Vector3>(8);
    /// <summary>
    /// Makes the first pattern reached in LateUpdate appear as a whole.
    /// </summary>
    private bool isFirstPattern = true;

    private bool _isGenerateHeroOnTheNextPattern;
    public static GameLib.Random.RandomHelper RndIndependent = new GameLib.Random.RandomHelper(-1);
    
    /// <summary>
    /// Stops two GeneratePatterns coroutines from changing CurrentState at once.
    /// </summary>
    private bool _isGeneratingCoroutine;
    
    #region Unity methods

    private void LateUpdate() 
    {
        //patterns and geometries appear
        foreach (Geometry geom in AppearingGeometries) 
        {
            // Destroyed geometries compare equal to null and are skipped, and blocks that are
            // already active have begun appearing.
            if (geom == null || geom.transform.parent.gameObject.activeSelf) continue;
            Block block = geom.transform.parent.GetComponent<Block>();
            if (isFirstPattern) {
                if (!block.Pattern.gameObject.GetComponent<PatternSolidAppear>()) {
                    block.Pattern.gameObject.AddComponent<PatternSolidAppear>();
                }
                isFirstPattern = false;
            }
            // The distance is measured from the progression pointer set by the last
            // GeneratePatterns run.
            if ((CurrentState.GetProgressionPointer() - geom.transform.position).magnitude < AppearingRadius) {
                if (block.Pattern.GetComponent<PatternSolidAppear>() != null) {
                    PatternStartAppear(block.Pattern.transform);
                } else {
                    BlockStartAppear(geom.transform.parent);
                }
            }
        }
        
        //patterns spawning
        if (_spawningUpdates.Count != 0 && !_isGeneratingCoroutine) { 
            Vector3 pointerPos = _spawningUpdates.Dequeue();
            StartCoroutine(GeneratePatterns(pointerPos)); 
        }
    }

    #endregion

    public void GenerateHeroNextPattern()
    {
        _isGenerateHeroOnTheNextPattern = true;
    }

    private static LogChecker _log = new LogChecker(LogChecker.Level.Disabled);
    
    public void UpdateGenerator(Vector3 pointerPos) 
    {
        if (_log.Verbose())
        {
            Debug.Log(@">>>>> UpdateGenerator: " + pointerPos);
        }
        _spawningUpdates.Enqueue(pointerPos);
    }
    
    private IEnumerator GeneratePatterns(Vector3 pointerPos)
    {
        _isGeneratingCoroutine = true;
        CurrentState.SetProgressionPointer(pointerPos);
        // Waits one frame after moving the pointer before checking the distance.
        yield return null;
        while (CurrentState.IsNeedToSpawnNextPattern(SpawningRadius))
        {
            // When the chunk is used up, this loads the next chunk config and rebuilds the plan.
            // With no next chunk, the loop ends even if more space is in range.
            if (CurrentState.IsChunkFullyGenerated())
            {
                LevelConfigurationData.ChunkConfig nextChunkConfig = LevelConfigurationHelper.GetNextChunkConfig(LevelConfig,
                    CurrentState.Data.CurrentChunkConfig);
                if (nextChunkConfig != null)
                {
                    LevelGeneratorStateData.UpdateData(nextChunkConfig, ref CurrentState.Data, RndIndependent);
                    yield return null;    
                }
                else
                {
                    yield return null;
                    break;
                }
            }

            // SpawnPattern has no yield before its work, so the pattern is placed and
            // MostRightGeometry updated before the loop condition is checked again.
            StartCoroutine(CurrentState.SpawnPattern(transform, AppearingGeometries));

            // The hero is placed on the first pattern spawned after GenerateHeroNextPattern was
            // called.
            if (_isGenerateHeroOnTheNextPattern)
            {
                _isGenerateHeroOnTheNextPattern = false;
                GameProcessor.Instance.HeroController.InstantiateHero(CurrentState.Data.LastGeneratedPattern);
                yield return null;
            }
        }
        _isGeneratingCoroutine = false;
        yield return null;
    }

    #region Appearing stuff
    
    // Turns pattern to appear; blocks already active have started appearing before
    private void PatternStartAppear(Transform pattern) {
        Block[] blocks = pattern.GetComponentsInChildren<Block>(true);
        foreach (Block block in blocks) {
            if (!block.gameObject.activeSelf)
                BlockStartAppear(block.transform);
        }
    }
    
    // Turns block to appear
    private void BlockStartAppear(Transform block) {
        Block b = block.GetComponent<Block>();

        // Blocks that are not active on start never appear through this path.
        if (!b.IsActiveOnStart) return;

        // These values come from RndIndependent, not from the state's seeded generators, so appear
        // timing does not shift the level content.
        float delay = RndIndependent.FromRange(Conf.BlockAppearDelay);
        float appear = RndIndependent.FromRange(Conf.BlockAppearingTime);

        b.InitAppear();
        
        // InitAppear runs in both cases, but only blocks with AppearAtStart are switched on and
        // animated.
        if (b.AppearAtStart)
        {
            block.gameObject.SetActive(true);
            b.StartAppear(delay, appear, 0f, () => OnBlockAppeared(block));    
        }
    }
    
    private void OnPatternAppeared(Pattern pat) {
        TriggerPatternAppeared trigger = pat.GetComponent<TriggerPatternAppeared>();
        if (trigger) 
            trigger.OnPatternAppeared();
    }

    /// <summary>
    /// Runs when a block finishes appearing, and fires the pattern's trigger once the pattern
    /// counts as fully appeared.
    /// </summary>
    private void OnBlockAppeared(Transform block) {
        Pattern pattern = block.GetComponentInParent<Pattern>();
        pattern.AddActiveBlock(block);
        TriggerBlockAppeared trigger = block.GetComponent<TriggerBlockAppeared>();
        if (trigger != null) 
            trigger.OnBlockAppeared();
        if (pattern.IsFullAppeared)
            OnPatternAppeared(pattern);
    }
    #endregion Appearing stuff
}
}
