/*
 * Init moves the star's audio object under the level generator's transform and fades the sound out
 * when the pickup effect starts. It also runs a coroutine on the audio component that moves the
 * audio back under the star once the given block has appeared. OnDestroy moves the audio back and
 * stops that coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarIndicatorController : MonoBehaviour
{
    public AudioComponent audioComp;
    Coroutine checkAppear;

    public void Init(Mechanic.Geometry.Block block)
    {
        audioComp.transform.parent = Alg.Singleton<GameProcessor>.Instance.LevelGen.transform;
        GetComponent<PickableEffectStar>().OnStartEffect += StopSound;
        // The coroutine runs on the audio component, not on this object, which is why OnDestroy
        // stops it explicitly.
        checkAppear = audioComp.StartCoroutine(CheckBlockAppear(block));
    }

    void StopSound()
    {
        audioComp.FadeOut();
    }

    void OnDestroy()
    {
        if (audioComp)
        {
            audioComp.transform.parent = transform;
            audioComp.StopCoroutine(checkAppear);
        }
    }

    IEnumerator CheckBlockAppear(Mechanic.Geometry.Block block)
    {
        if (block == null)
        {
            yield break;
        }
        
        yield return new WaitUntil(() => block.HasAppeared);
        // The star may have been destroyed while waiting, so it is checked before the audio is
        // moved back.
        if (this)
        {
            audioComp.transform.parent = transform;
        }
    }
}
