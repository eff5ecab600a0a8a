/*
 * Plays the chapter-select sounds. On Awake, the ambience and entry sounds fade in. Show and hide
 * events from the required ChapterSelectionController play sounds for each chapter, and child play
 * buttons play press and release sounds. The ambience fades out when a level starts loading.
 */
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(ChapterSelectionController))]
public class ChapterSelectAudio : MonoBehaviour, Events.IHandle<Events.EventStartLevelLoading>
{
    public AudioComponent ambience;
    public AudioComponent enterScreen;
    public AudioComponent[] chapterIn;
    public AudioComponent[] chapterOut;
    public AudioComponent buttonPlayDown;
    public AudioComponent buttonPlayUp;

    void Awake()
    {
        ambience.FadeIn(0f);
        enterScreen.FadeIn(0f);

        var chapterController = GetComponent<ChapterSelectionController>();
        chapterController.OnShowChapter += ChapterIn;
        chapterController.OnHideChapter += ChapterOut;

        // Only buttons that are children of this object at Awake get wired.
        var buttons = GetComponentsInChildren<ChapterPlayButton>();
        foreach (var b in buttons)
        {
            b.OnPlayDown += ButtonPlayDown;
            b.OnPlayUp += ButtonPlayUp;
        }
        // Subscribing sends EventStartLevelLoading messages to Handle.
        Events.EventAggregator.Subscribe(this);
    }

    private void ButtonPlayUp()
    {
        buttonPlayUp.PlaySound();
    }

    private void ButtonPlayDown()
    {
        buttonPlayDown.PlaySound();
    }

    void ChapterIn(int chapterIndex)
    {
        // An index past the end of the array plays nothing. Example: with 3 entries, chapter index
        // 3 is skipped.
        if (chapterIn.Length > chapterIndex)
        {
            chapterIn[chapterIndex].PlaySound();    
        }
    }

    void ChapterOut(int chapterIndex)
    {
        if (chapterOut.Length > chapterIndex)
        {
            chapterOut[chapterIndex].PlaySound();            
        }
    }

    void FadeOutAmbience()
    {
        ambience.FadeOut();
    }

    public void Handle(Events.EventStartLevelLoading message)
    {
        ambience.FadeOut();
    }
}
