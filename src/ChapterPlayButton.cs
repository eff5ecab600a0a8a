/*
 * Handles presses on a chapter's play button. A press counts only while the chapter-select screen
 * is on top of the GUI stack; it then raises OnPlayDown, fires the animator trigger, publishes the
 * event and starts the chapter.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ChapterPlayButton : MonoBehaviour
{

    private Animator _animator;


    public event Action OnPlayDown;
    public event Action OnPlayUp;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void OnMouseDown()
    {
        if (Alg.Singleton<ChapterSelectionController>.Instance.ScreenChapterSelect.SimpleGui.PeekScreen().GetName() !=
            "Screen.ChapterSelect") return;
        if (OnPlayDown != null) OnPlayDown();
        _animator.SetTrigger("IsTriggered");
        Events.EventAggregator.Publish(new Events.UI.EventHitPlayButton());
        Alg.Singleton<ChapterSelectionController>.Instance.OnPlayChapterButtonPress();
    }

    public void OnMouseUp()
    {
        // A release has no screen check, so it always raises OnPlayUp.
        if (OnPlayUp != null) OnPlayUp();
        _animator.ResetTrigger("IsTriggered");
    }
}
