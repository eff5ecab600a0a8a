/*
 * Plays sounds timed to an ObjectMover's movement. When the mover raises its start event with a
 * duration, each AudioAction fades in at its start fraction of that duration. If stopAtEnd is set,
 * it also fades out at its end fraction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovementAudioHelper : MonoBehaviour
{
    public ObjectMover objectMover;

    [Serializable]
    public class AudioAction
    {
        public string name;
        public AudioComponent component;

        /// <summary>
        /// These fractions scale the movement duration. Example: in a 4 s move, start 0.25 and end
        /// 1 fade in at 1 s and fade out at 4 s.
        /// </summary>
        [Range(0f,1f)]
        public float percentOfMovementToStart;
        public bool stopAtEnd;
        [Range(0f,1f)]
        public float percentOfMovementToEnd = 1f;
    }
    public List<AudioAction> audioActions = new List<AudioAction>();

    private void Awake()
    {
        if (objectMover == null)
        {
            // If no mover is assigned, the one on the same object is used.
            objectMover = GetComponent<ObjectMover>();
        }
        
        objectMover.OnStartMovement += StartMovement;
    }

    void StartMovement(float duration)
    {
        PlayAudios(duration);
    }

    void EndMovement()
    {
        foreach (var ac in audioActions)
        {
            if (ac.stopAtEnd)
            {
                ac.component.FadeOut();                
            }
        }
    }
    
    void PlayAudios(float duration)
    {
        foreach (var ac in audioActions)
        {
            StartCoroutine(PlayAudio(ac, duration));
            if (ac.stopAtEnd)
            {
                StartCoroutine(StopAudio(ac, duration));
            }
        }
    }

    IEnumerator PlayAudio(AudioAction ac, float duration)
    {
        yield return new WaitForSeconds(duration * ac.percentOfMovementToStart);
        // A sound that is already playing is left as it is, so overlapping moves don't restart it.
        if (ac.component != null && ac.component.IsPlaying == false)
        {
            ac.component.FadeIn(0f);
        }
    }

    IEnumerator StopAudio(AudioAction ac, float duration)
    {
        yield return new WaitForSeconds(duration * ac.percentOfMovementToEnd);
        if (ac.component != null)
        {
            ac.component.FadeOut();                
        }
    }
}
