/*
 * Plays a beat song through NSLSongManager, sets its tempo to match the hero's speed, and fades it
 * out through the mixer's BeatVolume parameter. Start saves the base tempo, the mixer level and
 * the configured fade length, and hooks the static track event so the song manager gets
 * currentTempo each time that event fires. Init wires hero events to start, fade, stop and retime
 * the beat, and sets the processor and base speed that UpdateTempo reads. Starting the beat
 * cancels any running fade and restores the saved level and fade length.
 */
using System.Collections;
using System.Collections.Generic;
using Mechanic.Controller;
using UnityEngine;
using UnityEngine.Audio;

public class BeatController : MonoBehaviour
{
    [SerializeField] NSLSongManager songManager;
    [SerializeField] float fadeOutDuration;
    [SerializeField] AnimationCurve fadeOutCurve;
    [SerializeField] AudioMixer mixer;

    HeroStepSpeedProcessor processor;
    float originalDuration;
    float originalVolume;
    float initialTempo;
    float initialSpeed;
    bool isInit;
    bool isFadingOut;
    Coroutine fadeOutCoroutine;
    float currentTempo;

    void Start()
    {
        initialTempo = songManager.bpMinute;
        // Saved so the level can be restored on restart and on destroy.
        mixer.GetFloat("BeatVolume", out originalVolume);
        // FadeOutBeat(float) overwrites fadeOutDuration; this copy is used to restore it.
        originalDuration = fadeOutDuration;

        NSLSongManager.allTrackEvents += PlayTrack;
        UpdateTempo();
    }

    private void PlayTrack(float[] thevolume, float[] thepitch, bool[] fireclip, bool[] stopclip, double nextbeattime)
    {
        songManager.SetTempo(currentTempo);
    }

    public void Init(HeroControllerStepper heroController)
    {
        processor = heroController.GetSpeedProcessor();
        heroController.OnSteppedOnTile += StartBeat;
        heroController.OnStartFalling += FadeOutBeat;
        heroController.OnIdle += StopBeat;
        heroController.OnAttachedToSurface += UpdateTempo;

        initialSpeed = processor.BaseSpeed;
    }

    void UpdateTempo()
    {
        // Example: base tempo 120, base speed 4 and current speed 6 give a tempo of 120 * 6 / 4 =
        // 180.
        currentTempo = initialTempo * processor.CurrentSpeed / initialSpeed;        
    }

    void OnDestroy()
    {
        mixer.SetFloat("BeatVolume", originalVolume);
        fadeOutDuration = originalDuration;
        // The static event outlives this object.
        NSLSongManager.allTrackEvents -= PlayTrack;

        if (isFadingOut)
        {
            StopCoroutine(fadeOutCoroutine);
        }
    }

    public void StartBeat()
    {
        // A fade that is still running is cut off and its song stopped, so the song below starts
        // again from the beginning.
        if (isFadingOut)
        {
            StopCoroutine(fadeOutCoroutine);
            songManager.StopSong();
            isFadingOut = false;
        }
        if (songManager.IsPlaying == false)
        {
            mixer.SetFloat("BeatVolume", originalVolume);
            fadeOutDuration = originalDuration;
            songManager.PlaySong(songManager.currentSong);
        }
    }

    public void StopBeat()
    {
        if (songManager.IsPlaying == true)
        {
            songManager.StopSong();
        }
    }

    public void FadeOutBeat()
    {
        if (songManager.IsPlaying == true && isFadingOut == false)
        {
            fadeOutCoroutine = StartCoroutine(FadeOut());
        }
    }
    
    public void FadeOutBeat(float duration)
    {
        if (songManager.IsPlaying == true && isFadingOut == false)
        {
            fadeOutDuration = duration;
            fadeOutCoroutine = StartCoroutine(FadeOut());
        }
    }

    IEnumerator FadeOut()
    {
        isFadingOut = true;
        float fadeTimer = 0f;

        while (fadeTimer < fadeOutDuration)
        {
            float transitionValue = fadeOutCurve.Evaluate(fadeTimer / fadeOutDuration);
            fadeTimer += Time.deltaTime;

            // Moves BeatVolume from the saved level at curve value 0 to -80 at curve value 1.
            // Example: a saved level of 0 and a curve value of 0.5 give -40.
            mixer.SetFloat("BeatVolume", originalVolume + (-80 - originalVolume) * transitionValue);
            yield return null;
        }

        // isFadingOut is cleared only after the song stops, so no second fade can start in
        // between.
        songManager.StopSong();
        isFadingOut = false;
    }
}
