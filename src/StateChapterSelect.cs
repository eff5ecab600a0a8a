/*
 * App state for chapter selection. On enter it pushes the chapter-select screen and spawns the
 * monument prefab as a child. It hands the monument's ChapterSelectionController to that screen.
 * It then sets up a perspective camera orbiting the monument, with a fixed skybox gradient.
 * Leaving stops the rotation, destroys the monument and pops the screen, undoing each step of
 * enter.
 */
using GameGUI;
using UnityEngine;

public class StateChapterSelect : AppStateManager.IAppState
{
    public SimpleGUI GUI;
    public GameObject PrefabMonument;

    private GameObject _monument;
    private ChapterSelectionController _chapterSelectionController;
    private ScreenChapterSelect _screenChapterSelection;

    public override void AppStateEnter(bool animated)
    {
        GUI.PushScreen("Screen.ChapterSelect");

        _monument = Instantiate(PrefabMonument, transform);
        _chapterSelectionController = _monument.GetComponent<ChapterSelectionController>();
        // PeekScreen must return the screen just pushed. If it is not a ScreenChapterSelect, the
        // as-cast yields null and the next line throws.
        _screenChapterSelection = GUI.PeekScreen() as ScreenChapterSelect;
        _screenChapterSelection.ChapterSelectionController = _chapterSelectionController;
        
        // StateGameplay switches the camera to orthographic, so it is switched back to perspective
        // here.
        Camera.main.orthographic = false;

        var cameraController = Alg.Singleton<CameraController>.Instance;
        cameraController.Clear(35);
        cameraController.SetHeight(2.84f);
        cameraController.SetXAngle(10);
        cameraController.Follower.targetOffset = Vector3.zero;
        cameraController.SetTargetFollow(_monument.transform);
        cameraController.RotateAroundHero(new Vector3(0, -45, 0), 15, 3, false);
        cameraController.FadeOut(null);

        var skyboxGradient = cameraController.gameObject.GetComponent<SkyboxGradient>();
        // set colors from FRD
        var skyboxColor1 = new Color(0.09411765f, 0.23529412f, 0.42352942f, 1.0f);
        var skyboxColor2 = new Color(0.0078431377f, 0.09411765f, 0.16078432f, 1.0f);
        skyboxGradient.SetColor1(skyboxColor1);
        skyboxGradient.SetColor2(skyboxColor2);
    }

    public override void AppStateLeave(bool animated)
    {
        Alg.Singleton<CameraController>.Instance.StopRotation();

        Destroy(_monument);
        GUI.PopScreen();
    }
}
