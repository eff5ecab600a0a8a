/*
 * Runs the level-win sequence as a coroutine. It publishes an EventLevelWin with the level name,
 * stars and score, plays the hero's ending animation, and moves audio listening from the hero to
 * the camera. It then waits five seconds, saves the session stats and pushes the "Screen.Won" GUI
 * screen.
 */
using System.Collections;
using System.Collections.Generic;

using Events;
using Events.Gameplay;

using Mechanic.Controller;

using UnityEngine;

public class IntentHeroWin : IntentBase
{
    public override void Apply()
    {
        if (Log.Normal()) Debug.Log("Session completed: win");
        StartCoroutine(PlayEndLevelSequence());
    }

    IEnumerator PlayEndLevelSequence()
    {
        {
            // The block scope keeps the event variable local; butterfliesCollected is filled from
            // SessionStat.Score.
            var e = new EventLevelWin();
            e.levelID = Alg.Singleton<GameProcessor>.Instance.LevelGen.LevelConfig.name;
            e.starsCollected = Alg.Singleton<GameProcessor>.Instance.SessionStat.Stars;
            e.butterfliesCollected = Alg.Singleton<GameProcessor>.Instance.SessionStat.Score;
            EventAggregator.Publish(e);
        }

        var heroModel = Alg.Singleton<GameProcessor>.Instance.HeroController.HeroModel;
        var animator = heroModel.HeroAnimationController;
        animator.SetState(HeroAnimationController.HeroAnimationState.Ending);

        // Switches the active AudioListener from the hero model to the camera, so sound keeps
        // being heard from the camera during the ending.
        Alg.Singleton<CameraController>.Instance.AudioListener.enabled = true;
        heroModel.gameObject.GetComponent<AudioListener>().enabled = false;

        animator.ChangeSpeed(1.0f, 1.0f, 1.0f);

        // The five-second wait comes between the ending animation starting and the stats being
        // saved and the screen being pushed.
        yield return new WaitForSeconds(5f);

        // SessionStat is passed by ref, so SaveSessionStats can change the stored stats in place.
        Alg.Singleton<GameProcessor>.Instance.SaveSessionStats(ref Alg.Singleton<GameProcessor>.Instance.SessionStat);

        var stateGameplay = Alg.Singleton<AppStateManager>.Instance.GetState(typeof(StateGameplay)) as StateGameplay;

        stateGameplay.GUI.PushScreen("Screen.Won", true);

        yield return null;
    }
}
