/*
 * Plays clips on a main AudioSource, using an optional secondary source when the main one is busy,
 * and fades the main source's volume with coroutines. Awake records the source's starting volume
 * as the full level; if the source plays on awake, Awake stops it and restarts it through this
 * class's own delay, clip choice and fade. PlayDelayedSound picks the clip at random, from a
 * counter kept by this component, or from a counter shared through a static dictionary by all
 * components with the same id. FadeInRoutine can start playback itself, and FadeOutRoutine stops
 * the sound when the minimum volume is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Plugins.Alg;
using UnityEngine;
using Random = UnityEngine.Random;

public class AudioComponent : MonoBehaviour
{
    public String id;
    public AudioSource audioSource;

    public AudioClip[] clips;
    public ClipSuccessionType playSuccessionType;
    public enum ClipSuccessionType { PlayRandom, PlayIncrementSameObject, PlayIncrementMultipleObjects }
    /// <summary>
    /// Seconds after the last play of an id; once they pass, the shared counter starts again at the
    /// first clip.
    /// </summary>
    float multipleSuccessionResetDelay = 2f;
    
    public float initialPlayDelay;

    
    [Space]
    public bool loop;
    /// <summary>
    /// When set, PlayDelayedSound plays only once; later calls return at once.
    /// </summary>
    public bool playOnce;
    
    [Tooltip("If this Audio Source is set up this sound will be allowed to be played a second time while the original Audio Source is still playing")]    
    public AudioSource secondaryAudioSource;
    
    
    [Header("Fade In")]
    public bool fadeInAtPlayOnAwake;
    public FadeInSettings fadeInSettings;

    [Header("Fade Out")]
    public FadeOutSettings fadeOutSettings;

    /// <summary>
    /// Index of the next clip in the increment modes; it advances after each play and wraps to zero
    /// at clips.Length.
    /// </summary>
    int soundIndex;
    private float fadeTimer;
    /// <summary>
    /// The volume read from the main source on first init; fades and plain plays treat it as full
    /// volume.
    /// </summary>
    private float originalVolume;
    private bool hasPlayed;
    /// <summary>
    /// Lets the play and fade methods call Awake first, even before Unity does, while the setup
    /// runs only once.
    /// </summary>
    private bool isInit;
    // True while FadeInRoutine starts playback, so PlayDelayedSound starts no second fade-in.
    private bool isStartingFadeIn;

    public string ID
    {
        get { return id; }
    }

    public class MultipleSuccessionData
    {
        public int index;
        public float lastPlayTime;
    }
    /// <summary>
    /// Shared by all instances and keyed by id, so components with the same id step through their
    /// clips as one sequence.
    /// </summary>
    private static Dictionary<String, MultipleSuccessionData> multipleSuccessionDictionary = new Dictionary<String, MultipleSuccessionData>();

    private static LogChecker Log = new LogChecker(LogChecker.Level.Disabled);

    private void Awake()
    {
        if (isInit) return;
        isInit = true;
        
        originalVolume = audioSource.volume;
        // A play-on-awake source has already started by itself, so it is stopped and restarted
        // below with the delay and the optional fade.
        if (audioSource.playOnAwake == true)
        {
            audioSource.Stop();
            
            if (fadeInAtPlayOnAwake == true)
            {
                FadeIn(initialPlayDelay);
            }
            else
            {
                PlayDelayedSound(initialPlayDelay);
            }
        }

        audioSource.loop = loop;
        if (secondaryAudioSource != null)
        {
            secondaryAudioSource.loop = loop;
        }
        isInit = true;
    }

    public bool IsPlaying
    {
        get
        {
            if (audioSource.isPlaying)
            {
                return true;
            }
            
            return (secondaryAudioSource != null && secondaryAudioSource.isPlaying);
        }
    }
    
    public void PlaySound()
    {
        PlayDelayedSound(0f);
    }

    public void PlayDelayedSound(float playDelay)
    {
        Awake();
        // Returns without playing if a play-once sound has already played, or if the main source
        // is busy and there is no secondary source.
        if ((hasPlayed && playOnce) || (audioSource.isPlaying && secondaryAudioSource == null))
        {
            return;
        }

        var targetSource = audioSource;
        // The secondary source is used whether or not it is playing itself.
        if (audioSource.isPlaying)
        {
            targetSource = secondaryAudioSource;
        }
        else if (isStartingFadeIn == false)
        {
            // A fade-out may have left the main source quiet; a plain play starts at full volume.
            audioSource.volume = originalVolume;
        }

        if (clips.Length > 0)
        {
            if (playSuccessionType == ClipSuccessionType.PlayRandom)
            {
                // The integer Random.Range excludes its upper bound, so the index stays within 0
                // to clips.Length - 1.
                soundIndex = Random.Range(0, clips.Length);
            }
            else if (playSuccessionType == ClipSuccessionType.PlayIncrementMultipleObjects)
            {
                // With no entry for this id yet, the component's own soundIndex is used.
                if (multipleSuccessionDictionary.ContainsKey(id))
                {
                    var dictionaryElement = multipleSuccessionDictionary[id];
                    // Example: with the 2 s reset delay and the last play at 10.0 s, a play at
                    // 12.5 s restarts at clip 0, but a play at 11.0 s continues from the stored
                    // index.
                    if (Time.realtimeSinceStartup > dictionaryElement.lastPlayTime + multipleSuccessionResetDelay)
                    {
                        soundIndex = 0;
                    }
                    else
                    {
                        soundIndex = dictionaryElement.index;
                    }
                }
            }
            targetSource.clip = clips[soundIndex];
            
            // Example with 3 clips: clip 2 plays, soundIndex becomes 3, and it wraps to 0 for the
            // next call.
            soundIndex++;
            if (soundIndex == clips.Length)
            {
                soundIndex = 0;
            }

            if (playSuccessionType == ClipSuccessionType.PlayIncrementMultipleObjects)
            {
                // Stores the next index and the play time so that the next component with this id
                // to play continues the sequence.
                multipleSuccessionDictionary[id] = new MultipleSuccessionData()
                {
                    index = soundIndex,
                    lastPlayTime = Time.realtimeSinceStartup
                };
            }
        }    
        
        if (Log.Verbose())
            Debug.Log("<color=magenta>Audio Play " + id + " >> " + targetSource.clip + "</color>");
        
        targetSource.PlayDelayed(playDelay);

        // For a component marked to fade in on awake, every plain play also fades in, using the
        // same delay.
        if (fadeInAtPlayOnAwake == true && isStartingFadeIn == false)
            FadeIn(playDelay);
        hasPlayed = true;
    }

    public void StopSound()
    {
        // Only the main source is checked and stopped; the secondary source keeps playing.
        if (audioSource.isPlaying == false)
        {
            return;
        }
        
        if (Log.Verbose())
            Debug.Log("<color=magenta>Audio Stop " + id + " >> " + audioSource.clip + "</color>");
        
        audioSource.Stop();
    }
    
    public void FadeIn(FadeInSettings settings, float delay = 0f)
    {
        StartCoroutine(FadeInRoutine(settings, delay));
    }

    public void FadeOut(FadeOutSettings settings)
    {
        // Only the main source is checked, and a fade on a silent source is logged as an error and
        // skipped.
        if (audioSource.isPlaying == false)
        {
            Debug.LogError("Cannot Fade Out a sound that is not playing! ID : " + id + " >> Object : " + transform.GetDebugName(true, 10));
            return;
        }
        
        StartCoroutine(FadeOutRoutine(settings));
    }

    public void FadeIn(float delay = 0f)
    {
        FadeIn(fadeInSettings, delay);
    }

    public void FadeOut()
    {
        FadeOut(fadeOutSettings);
    }

    IEnumerator FadeInRoutine(FadeInSettings settings, float delay)
    {
        Awake();
        fadeTimer = 0f;

        var currentVolume = settings.startVolume;
        // A start volume at or above full volume would give no rise, so the fade starts from 0
        // instead.
        if (currentVolume >= originalVolume)
        {
            currentVolume = 0;
        }
        
        // The volume is set before playback starts, so the sound starts quiet.
        audioSource.volume = currentVolume;
        if (audioSource.isPlaying == false)
        {
            isStartingFadeIn = true;
            PlayDelayedSound(delay);
            isStartingFadeIn = false;
        }

        // The ramp begins after the same delay that was given to PlayDelayedSound.
        yield return new WaitForSeconds(delay);
        
        if (Log.Verbose())
            Debug.Log("<color=magenta>Audio Fading In " + id + " >> " + audioSource.clip + "</color>");

        while (fadeTimer < settings.fadeInDuration)
        {
            // Stops the fade if the source was destroyed while it ran.
            if (audioSource == null)
            {
                yield break;
            }
            
            // The curve is sampled before the timer advances, so the first frame uses time 0.
            // Example: with full volume 0.8, start 0.2 and a curve value of 0.5, the volume is 0.6
            // * 0.5 + 0.2 = 0.5.
            float transitionValue = settings.fadeInCurve.Evaluate(fadeTimer / settings.fadeInDuration);
            fadeTimer += Time.deltaTime;
            audioSource.volume = (originalVolume - currentVolume) * transitionValue + currentVolume;
            yield return null;
        }

        // Sets full volume exactly, because the last sample comes before the end of the curve.
        audioSource.volume = originalVolume;
    }

    IEnumerator FadeOutRoutine(FadeOutSettings settings)
    {
        Awake();
        fadeTimer = 0f;
        
        if (Log.Verbose())
            Debug.Log("<color=magenta>Audio Fading Out " + id + " >> " + audioSource.clip + "</color>");

        while (fadeTimer < settings.fadeOutDuration)
        {
            if (audioSource == null)
            {
                yield break;
            }
            
            float transitionValue = settings.fadeOutCurve.Evaluate(fadeTimer / settings.fadeOutDuration);
            fadeTimer += Time.deltaTime;
            // Example: with full volume 1, minimum 0.2 and a curve value of 0.25, the volume is
            // 0.8 * 0.75 + 0.2 = 0.8.
            audioSource.volume = (originalVolume - settings.minVolume) * (1 - transitionValue) + settings.minVolume;
            yield return null;
        }
        audioSource.volume = settings.minVolume;

        // Only a fade to exactly zero stops the source; a non-zero minimum leaves it playing
        // quietly.
        if (audioSource.volume == 0)
            StopSound();
    }
}
