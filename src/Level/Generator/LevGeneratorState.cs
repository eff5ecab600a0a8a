/*
 * Holds the changing generation state for a level and spawns one pattern at a time into the scene.
 * SpawnPattern takes the next slot of the shuffled chunk plan in Data and creates its prefab at
 * the current exit. It lines up a random entry with that exit, randomizes the tile looks, then
 * records the new exit and the rightmost geometry. IsNeedToSpawnNextPattern compares that
 * rightmost point with the progression pointer, and the caller uses this to decide whether to call
 * SpawnPattern again. Data is a struct, so every change must go through this one field, and
 * SetData copies a prepared state into it.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Level;
using Level.Generator;
using Mechanic.Geometry;
using Alg;
using Random = GameLib.Random.RandomHelper;

// Handles level generation process

namespace Level.Generator {

public class LevGeneratorState 
{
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
    
    private LogChecker _log = new LogChecker(LogChecker.Level.Verbose);
    
    /// <summary>
    /// This is a struct value, so a change only lasts if it is written through this field or passed
    /// by ref.
    /// </summary>
    public LevelGeneratorStateData Data; //CurrentState

    #region Service methods
    public Vector3 GetProgressionPointer() {
        return Data.ProgressionPointer;
    }

    public void SetProgressionPointer(Vector3 newPointerPos) {
        Data.ProgressionPointer = newPointerPos;
    }

    /// <summary>
    /// Only the distance to the rightmost geometry counts. With a radius of 30, a pointer at x 0
    /// and MostRightGeometry at x 25 give 25 &lt; 30, so another pattern is needed.
    /// </summary>
    public bool IsNeedToSpawnNextPattern(float spawningRadius) {
        return (Data.ProgressionPointer - Data.MostRightGeometry).magnitude < spawningRadius;
    }

    public bool IsChunkFullyGenerated()
    {
        return Data.IsChunkFullyGenerated;
    }
    
    
    #endregion Service methods

    #region PatternGeneration

    /// <summary>
    /// All the work runs before the single yield, so StartCoroutine finishes the spawn at once.
    /// _nextInDistributionPointer must be below the plan length, and appearingGeometries may be
    /// null.
    /// </summary>
    internal IEnumerator SpawnPattern(Transform parent, List<Geometry> appearingGeometries) {
        if (_log.Verbose())
        {
            Debug.Log(@">>> SpawnPattern ");
        }
        //STAGE 1: pick up the pattern to spawn
        
        LevelGeneratorStateData.PatternDistributionItem patternDistrItem =
            Data._patternDistribution[Data._nextInDistributionPointer];
        PatternProvider.PatternMetaData patMeta = patternDistrItem.PatternMeta;


        // The seed is taken before the entry and exit picks below draw from RandomBlocks, so a
        // checkpoint can replay those draws.
        long currentSeed = Data.RandomBlocks.GetCurrentSeed();
        GameObject prefab = null;

        //Load pattern 
        if (prefab == null) {
            prefab = Resources.Load(patMeta.Dir + "/" + patMeta.Name) as GameObject;
        }
        
        // An instance made from an inactive prefab is itself inactive, so its components stay
        // dormant until inst.SetActive(true) at the end. The prefab is switched back on right
        // after.
        prefab.SetActive(false);
        GameObject inst = UnityEngine.Object.Instantiate(prefab, Data.CurrentExit, Quaternion.identity);
        prefab.SetActive(true);
        
        Pattern pattern = inst.GetComponent<Pattern>();
        pattern.Init();
        Data.LastGeneratedPattern = pattern;
        pattern.ID = Data.PatternsGeneratedGlobal;
        pattern.PrefabName = prefab.name;
        inst.name = string.Format("{0}:{1:0000}", prefab.name, pattern.ID);
        inst.transform.parent = parent;
        if (_log.Verbose())
        {
            Debug.Log(string.Format(@"Pattern instantiated: {0}", inst.name));
        }

        //Configure checkpoint patterns
        if (patMeta.Tags.HasTag("checkpoint") && AppStateManager.Instance != null) {
            Checkpoint checkpoint = inst.GetComponent<Checkpoint>();
            // Assigning the struct takes a snapshot. The counters, the plan pointer and
            // CurrentExit have not moved on yet, so the stored exit is where this checkpoint
            // pattern was placed.
            checkpoint.RestorationState = Data;
            checkpoint.RestorationState.RandomBlocks.SetCurrentSeed(currentSeed);
            checkpoint.RestorationState.ProgressionPointer = checkpoint.RestorationState.CurrentExit;
            checkpoint.RestorationState.MostRightGeometry = checkpoint.RestorationState.ProgressionPointer;

            checkpoint.RestorationSessionStats = GameProcessor.Instance.SessionStat;
        }

        //STAGE 2: scores distribution
        Variator variator = inst.GetComponent<Variator>();
        VariatorScores varScores = variator as VariatorScores;
        if (varScores != null)
        {
        }
        else if (variator != null)
        {
            #region Random Variator
            // The generator is passed by ref so the variator's draws advance the state's own
            // generator and the next pattern continues the same sequence.
            variator.Apply(ref Data.RandomVariator);
            #endregion
        }

        // Moves the instance back by the chosen entry's local offset so that entry sits on the
        // previous exit.
        Vector3 correctPosition = Data.RandomBlocks.FromArray(pattern.Entries).localPosition;
        inst.transform.localPosition -= correctPosition;

        Data.PatternsGeneratedGlobal++;
        Data.PatternsGeneratedChunk++;
        Data._nextInDistributionPointer++;
        //STAGE 3: setup visual part
        Block[] blocks = inst.GetComponentsInChildren<Block>(true);
        foreach (Block block in blocks) {
            block.Init();
            // Blocks start inactive, and LevelGenerator switches them on later once they come
            // within the appearing radius.
            block.gameObject.SetActive(false);
           
            TileVariationData data = pattern.tileVariationData;

            if (block.TileModel != null)
            {
                // For each block with a tile model, rotation is drawn before colour. Changing that
                // order changes every later decor value.
                block.TileModel.transform.localEulerAngles = data.GetRandomRotation(ref Data.RandomDecors);
                block.TileModel.GetComponentInChildren<MeshRenderer>().material.color = data.GetRandomColor(ref Data.RandomDecors);
            }

            Data.BlocksGenerated++;
        }

        //STAGE 4: setup moving blocks
        BlockMoving[] movingBlocks = inst.GetComponentsInChildren<BlockMoving>(true);
        foreach (BlockMoving block in movingBlocks) {
            block.PutInPosition();
        }

        //Geometry adjustments

        Geometry[] geometryCollection = inst.GetComponentsInChildren<Geometry>(true);

        // Calculating new progression pointer (most left or most right geometry
        var geometryQuery =
            from geomItem in geometryCollection
            orderby geomItem.transform.parent.position.x, geomItem.transform.parent.position.z
            select geomItem;

        // The query sorts by parent x, then z, so First is the leftmost and Last the rightmost. A
        // pattern needs at least one Geometry, or First throws.
        Data.MostLeftGeometry = geometryQuery.First().transform.parent.position;
        Data.MostRightGeometry = geometryQuery.Last().transform.parent.position;

        // Calculate next pattern spawning point
        Data.CurrentExit = Data.RandomBlocks.FromArray(pattern.Exits).position;

        if (_log.Verbose())
        {
            Debug.Log($@"MostRightGeometry {Data.MostRightGeometry}");
        }

        if (appearingGeometries != null)
        {
            appearingGeometries.AddRange(geometryQuery);
        }
        
        // Example: with 5 patterns planned for the chunk, the fifth spawn sets this to true, and
        // the caller loads the next chunk before spawning again.
        Data.IsChunkFullyGenerated = Data.PatternsGeneratedChunk >= Data._currentChunkPatternsCount;
        if (_log.Verbose() && Data.IsChunkFullyGenerated) Debug.Log(@"chunk is fully generated");
        inst.SetActive(true);

        yield return null;
    }

    #endregion
    
    #region Public API

    /// <summary>
    /// Copies the struct into Data, so later changes to the caller's variable do not reach this
    /// state.
    /// </summary>
    public void SetData(ref LevelGeneratorStateData levGenStateData)
    {
        Data = levGenStateData;
    }
    #endregion
}
}
