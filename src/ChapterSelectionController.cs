/*
 * Ties the chapter-select cube to the chapter animators and the on-screen label. On Awake it gets
 * the chapter screen from the app state manager, subscribes to the cube's begin and finish
 * rotation callbacks, publishes an enter-chapter-screen event and focuses chapter 0. When a
 * rotation begins, the chapter stored in _prevChapterIndex is hidden and its trigger reset. When a
 * rotation finishes, the cube's _currentIndex is focused, which raises OnShowChapter, sets the
 * trigger, stores the index and updates the label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class ChapterSelectionController : Alg.Singleton<ChapterSelectionController>
{
    public Animator[] ChapterAnimators;
    public CubeRotationController CubeRotationController;
    /// <summary>
    /// The chapter now shown: the play button sends it to the screen, and the next rotation hides
    /// it.
    /// </summary>
    private int _prevChapterIndex = 0;
    private GameGUI.ScreenChapterSelect _screenChapterSelect;

    public event Action<int> OnShowChapter;
    public event Action<int> OnHideChapter;

    protected override void Awake()
    {
        base.Awake();
        StateChapterSelect state = Alg.Singleton<AppStateManager>.Instance.GetState(typeof(StateChapterSelect)) as StateChapterSelect;
        // Expects the top screen of that state's GUI to be the chapter screen, because
        // OnFocusChapter below writes to its label.
        _screenChapterSelect = state.GUI.PeekScreen() as GameGUI.ScreenChapterSelect;

        CubeRotationController.OnFinishRotation += OnFinishRotation;
        CubeRotationController.OnBeginRotation += OnBeginRotation;

        Events.EventAggregator.Publish(new Events.EventEnterChapterScreen());
        OnFocusChapter(0);
    }

    private void OnFinishRotation()
    {
        OnFocusChapter(CubeRotationController._currentIndex);
    }

    private void OnBeginRotation()
    {
        if (OnHideChapter != null)
        {
            OnHideChapter.Invoke(_prevChapterIndex);
        }

        ChapterAnimators[_prevChapterIndex].ResetTrigger("IsActive");
    }

    public void OnPlayChapterButtonPress()
    {
        _screenChapterSelect.OnChapterButtonClick(_prevChapterIndex);
    }

    public void OnFocusChapter(int chapterIndex)
    {
        if (OnShowChapter != null)
        {
            OnShowChapter.Invoke(chapterIndex);
        }

        // chapterIndex must be valid for both ChapterAnimators and the screen's ChapterNames.
        ChapterAnimators[chapterIndex].SetTrigger("IsActive");
        _prevChapterIndex = chapterIndex;
        _screenChapterSelect.LabelChapter.text = _screenChapterSelect.ChapterNames[chapterIndex];
    }

    public void RotateLeft()
    {
        CubeRotationController.RotateLeftAuto();
    }

    public void RotateRight()
    {
        CubeRotationController.RotateRightAuto();
    }

    public GameGUI.ScreenChapterSelect ScreenChapterSelect
    {
        get
        {
            return _screenChapterSelect;
        }
    }
}
