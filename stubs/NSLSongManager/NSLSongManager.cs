// Stand-in for NSLSongManager (a music sequencer package): steps a song's tracks beat by beat and
// announces each beat through allTrackEvents; nothing is heard.
using System;
using UnityEngine;

// One track of a song: per-beat steps that fire or stop its clip (wrapping round), at a volume and pitch.
[Serializable]
public class NSLTrack
{
    public float volume = 1, pitch = 1;
    public bool[] fire, stop;
}

[Serializable]
public class NSLSong
{
    public string name;
    public NSLTrack[] tracks;
}

public class NSLSongManager : MonoBehaviour
{
    public float bpMinute = 120;
    public NSLSong currentSong;

    // Raised on every beat while a song plays: one entry per track, and the time of the next beat on
    // the sequencer's clock (real time, in seconds).
    public static event Action<float[], float[], bool[], bool[], double> allTrackEvents;

    public bool IsPlaying { get; private set; }
    double clock, nextBeat;
    int beat;

    static NSLSongManager() { Player.Cleared += () => allTrackEvents = null; }

    public void PlaySong(NSLSong song)
    {
        currentSong = song;
        IsPlaying = true;
        beat = 0;
        nextBeat = clock;
    }

    public void StopSong() => IsPlaying = false;
    public void SetTempo(float bpm) => bpMinute = bpm;

    void Update()
    {
        clock += Time.unscaledDeltaTime;
        while (IsPlaying && bpMinute > 0 && clock >= nextBeat)
        {
            var tracks = currentSong?.tracks ?? new NSLTrack[0];
            int n = tracks.Length;
            float[] volume = new float[n], pitch = new float[n];
            bool[] fire = new bool[n], stop = new bool[n];
            for (int i = 0; i < n; i++)
            {
                volume[i] = tracks[i].volume;
                pitch[i] = tracks[i].pitch;
                fire[i] = Step(tracks[i].fire);
                stop[i] = Step(tracks[i].stop);
            }
            beat++;
            nextBeat += 60.0 / bpMinute;
            allTrackEvents?.Invoke(volume, pitch, fire, stop, nextBeat);
        }
    }

    bool Step(bool[] steps) => steps != null && steps.Length > 0 && steps[beat % steps.Length];
}
