/*
 * Handles the two checkpoint intents. Activation publishes EventReachCheckpoint and plays the
 * checkpoint animation. It also saves the game processor's state and session statistics into this
 * checkpoint's restoration fields, but only when the Pattern on the same object has fully
 * appeared. Respawn plays its animation only when IsHeroJustSpawnedOnCheckpoint has been set by
 * other code.
 */
using Alg;
using Assets.Plugins.Alg;
using Level.Generator;
using Events;
using Events.Gameplay;
using Mechanic;
using Mechanic.Geometry;
using UnityEngine;

public class Checkpoint : MonoBehaviour,
    IIntentExecutor<IntentActivateCheckpoint>,
    IIntentExecutor<IntentCheckpointRespawn>
{
    public bool IsHeroJustSpawnedOnCheckpoint { get; set; }

    [HideInInspector]
    public LevelGeneratorStateData RestorationState;

    [HideInInspector]
    public SessionStatistic RestorationSessionStats;

    public Surface4 SpawningSurface;
    public CheckpointAnimation CheckPointAnimation;
    public LogChecker Log;

    private void CheckIn()
    {
        Pattern pattern = GetComponent<Pattern>();

        EventAggregator.Publish(new EventReachCheckpoint());
        if (pattern.IsFullAppeared)
        {
            // Written by ref into RestorationState, so a pattern that has not fully appeared
            // leaves whatever that field held before.
            Singleton<GameProcessor>.Instance.SaveState(ref RestorationState, ref Singleton<GameProcessor>.Instance.SessionStat);
        }
    }

    public void OnIntent(IntentActivateCheckpoint message)
    {
        if(Log.Normal()) Debug.Log(">>> OnIntent: activateCheckpoint");
        CheckIn();
        CheckPointAnimation.AnimateCheckpoint();
    }

    public void OnIntent(IntentCheckpointRespawn message)
    {
        if(!IsHeroJustSpawnedOnCheckpoint) return;
     
        if(Log.Normal()) Debug.Log(">>> OnIntent: respawnOnCheckPoint");
        CheckPointAnimation.AnimateRespawn();
    }
}
