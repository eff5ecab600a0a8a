// The scenes of the build, made in code: 0 the loader, 1 the game.
using System;
using GameGUI;
using GameGUI.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// Names and Builders are parallel arrays: a scene's position in Names is its build index,
        /// and the builder at that same position in Builders makes it. Index maps "game" to 1 and
        /// Register hands index 1 to Game, so adding a scene means adding it to both arrays in the
        /// same place.
        /// </summary>
        public static readonly string[] Names = { "loader", "game", "preview", "parsers" };

        // By build index.
        public static readonly Action[] Builders = { Loader, Game, ToolScenes.Preview, ToolScenes.Parsers };

        /// <summary>
        /// Program.Start calls this before SceneManager.LoadScene, so every index it can load
        /// already has its builder.
        /// </summary>
        public static void Register()
        {
            // Each builder is registered under its array position, which is its build index.
            for (int i = 0; i < Builders.Length; i++)
                SceneManager.RegisterScene(i, Builders[i]);
        }

        // A build index from a name or a number; -1 when there is none.
        public static int Index(string scene)
        {
            // "1" parses and lies within Names, so it gives 1. "7" or "-1" parses but fails the
            // range check, giving -1. "Game" does not parse, is lowercased and found at 1. An
            // unknown name gets -1 from Array.IndexOf.
            return int.TryParse(scene, out var i) ? (i >= 0 && i < Names.Length ? i : -1) : Array.IndexOf(Names, scene.ToLowerInvariant());
        }

        public static void Loader()
        {
            var canvas = Build.Ui("Canvas.Loader", null);
            var loader = canvas.AddComponent<SceneLoader>();
            // Index 1 is Game in Builders, so the loader hands on to the game scene.
            loader.SceneIndex = 1;
            loader.IsLoadSceneOnStart = true;
            loader.LoadingBar = Build.Image("LoadingBar", canvas.transform, 0f);
            loader.ProgressBarText = Build.Text("ProgressText", canvas.transform, "0%");
            // Called once the whole scene is built, as every builder here does last.
            Build.Wake();
        }

        public static void Game()
        {
            RenderSettings.skybox = new Material(Shader.Find("Skybox/Gradient")) { name = "SkyboxGradient" };
            // Chapters are fetched once and shared: the chapter-select screen gets the whole array
            // and the gameplay state gets its first level. Patterns are registered before any
            // scene object is built.
            var chapters = GameContent.Chapters();
            GameContent.RegisterPatterns();

            var guiGo = Build.Ui("SimpleGUI", null);
            // The one SimpleGUI instance is later given to each of the three app states.
            var gui = guiGo.AddComponent<SimpleGUI>();
            guiGo.AddComponent<FooterNavigationList>();
            var g = guiGo.transform;
            Build.Text("Title", Build.Screen<ScreenWelcome>("Screen.Welcome", g).transform, "Tile walker");
            ChapterSelect(g, chapters);
            Build.Text("Title", Build.Screen<ScreenSettings>("Screen.Settings", g).transform, "Settings");
            Build.Text("Message", Build.Screen<ScreenComingSoon>("Screen.ComingSoon", g).transform, "Coming soon");
            Hud(g);
            GameContent.Scene(g);
            DevContent.Screens(gui);

            var manager = Build.Go("AppStateManager");
            var states = manager.AddComponent<AppStateManager>();
            var welcome = Build.Add<StateWelcome>("StateWelcome", manager.transform);
            welcome.GUI = gui;
            var chapterSelect = Build.Add<StateChapterSelect>("StateChapterSelect", manager.transform);
            chapterSelect.GUI = gui;
            chapterSelect.PrefabMonument = Monument();
            var gameplay = Build.Add<StateGameplay>("StateGameplay", manager.transform);
            gameplay.GUI = gui;
            // LevelConfig and DevTestLevelList both take chapters[0].Levels[0]. This needs at
            // least one chapter with at least one level, or indexing throws.
            gameplay.LevelConfig = gameplay.DevTestLevelList = chapters[0].Levels[0];
            GameContent.Gameplay(gameplay);
            // Welcome is where the app starts; chapter select and gameplay are only created here.
            states.InitialState = welcome;

            CameraRig();
            Build.Go("PatternProvider", null, typeof(PatternProvider));
            Build.Go("EventSystem", null, typeof(EventSystem));
            var message = Build.Ui("SingleMessage", null).AddComponent<SingleMessage>();
            message.Background = Build.Image("Background", message.transform);
            // The message background is made fully transparent, so only the two texts show.
            message.Background.color = Color.clear;
            message.MainText = Build.Text("MainText", message.transform);
            message.SubText = Build.Text("SubText", message.transform);
            Build.Wake();
        }

        static void ChapterSelect(Transform gui, LevelConfigContainer.ChapterSet[] chapters)
        {
            var s = Build.Screen<ScreenChapterSelect>("Screen.ChapterSelect", gui);
            var t = s.transform;
            s.gameObject.AddComponent<LevelConfigContainer>().Chapters = chapters;
            s.LabelChapter = Build.Text("LabelChapter", t);
            // The two names match the two chapter animators and the two chapterIn and chapterOut
            // sounds in Monument.
            s.ChapterNames = new[] { "Chapter 1", "Chapter 2" };
            s.ProgressBarStar = Build.Ui("ProgressBarStar", t).AddComponent<ProgressBar>();
            s.ProgressBarStar.MaxVal = 15;
            s.ProgressBarStar.BarMask = Build.Image("BarMask", s.ProgressBarStar.transform);
            s.ProgressBarStar.TextCurVal = Build.Text("TextCurVal", s.ProgressBarStar.transform);
            s.ProgressBarStar.TextMaxVal = Build.Text("TextMaxVal", s.ProgressBarStar.transform);
            s.Score = Build.Text("Score", t);
            s.Stars = Build.Text("Stars", t);
        }

        static void Hud(Transform gui)
        {
            var s = Build.Screen<ScreenHUD>("Screen.HUD", gui);
            var popups = Build.Ui("Popups", s.transform).AddComponent<HUDPopupMessagesContainer>();
            // The popup item is built without a parent and turned into a prefab for the container,
            // while the panels below are children of the HUD screen.
            var popup = Build.Ui("HUDTextPopupItem", null);
            popup.AddComponent<Text>();
            popup.AddComponent<HUDTextPopupItem>();
            popups.PrefabHUDTextPopupItem = Build.Prefab(popup);

            var score = Build.Ui("ScorePanel", s.transform);
            s.IconScoreTransform = (RectTransform)Build.Ui("IconScore", score.transform).transform;
            s.ControlCoin = Build.Text("Score", score.transform).gameObject.AddComponent<HUDCoin>();
            s.ControlCoin.Container = score.transform;
            // Score and star controls share this one popups container.
            s.ControlCoin.PopupMessages = popups;
            var star = Build.Ui("StarPanel", s.transform);
            s.IconStarTransform = (RectTransform)Build.Ui("IconStar", star.transform).transform;
            s.ControlStar = Build.Text("Stars", star.transform).gameObject.AddComponent<HUDStar>();
            s.ControlStar.Container = star.transform;
            s.ControlStar.PopupMessages = popups;
        }

        // The rig turns and follows; the main camera looks down at it from its corner.
        static void CameraRig()
        {
            var rig = Build.Go("CameraRig");
            var follower = rig.AddComponent<Follower>();
            rig.AddComponent<SkyboxGradient>();
            var controller = rig.AddComponent<CameraController>();
            // From (-10, 10, -10) a yaw of 45 faces the rig's origin across x and z. A pitch of
            // 35.264, which is atan(10 / sqrt(200)), tilts the camera down onto that origin along
            // the cube diagonal.
            var main = Build.Go("Main Camera", rig.transform).At(-10f, 10f, -10f);
            main.tag = "MainCamera";
            main.transform.localEulerAngles = new Vector3(35.264f, 45f, 0f);
            controller.Main = main.AddComponent<Camera>();
            controller.Main.orthographic = true;
            main.AddComponent<AudioListener>();
            // As a child of the main camera, the culling camera moves and turns with it.
            controller.CullingCamera = Build.Add<Camera>("CullingCamera", main.transform);
            controller.CullingCamera.orthographic = true;
            controller.Follower = follower;
            controller.Zoom = 6f;
            // These three fields are set through Build.Set by name rather than by member access.
            Build.Set(controller, "fadeImage", Build.Image("FadeImage", Build.Ui("FadeCanvas", rig.transform).transform));
            Build.Set(controller, "fadeDuration", 0.5f);
            Build.Set(controller, "fadeColor", Color.black);
        }

        // The chapter-select monument: the cube with a chapter on two faces and the play button.
        static GameObject Monument()
        {
            var root = Build.Go("Monument");
            var controller = root.AddComponent<ChapterSelectionController>();
            var audio = root.AddComponent<ChapterSelectAudio>();
            var cube = Build.Go("Cube", root.transform, typeof(BoxCollider)).At(0f, 0.5f, 0f);
            controller.CubeRotationController = cube.AddComponent<CubeRotationController>();
            // Chapter2 sits on the +x face turned -90 about y, while Chapter1 faces -z.
            var chapter2 = Build.Go("Chapter2", cube.transform, typeof(Animator)).At(0.5f, 0f, 0f);
            chapter2.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            // The array order is Chapter1 then Chapter2, the same order as chapterIn and
            // chapterOut below.
            controller.ChapterAnimators = new[] { Build.Go("Chapter1", cube.transform, typeof(Animator)).At(0f, 0f, -0.5f).GetComponent<Animator>(), chapter2.GetComponent<Animator>() };
            // At z -0.55 the button sits just in front of Chapter1's face at -0.5.
            Build.Go("PlayButton", cube.transform, typeof(BoxCollider), typeof(Animator), typeof(ChapterPlayButton)).At(0f, -0.3f, -0.55f);
            var a = root.transform;
            audio.ambience = Build.Audio("ChapterAmbience", a, 30f, true);
            audio.enterScreen = Build.Audio("ChapterEnterScreen", a, 2f);
            audio.chapterIn = new[] { Build.Audio("Chapter1In", a), Build.Audio("Chapter2In", a) };
            audio.chapterOut = new[] { Build.Audio("Chapter1Out", a), Build.Audio("Chapter2Out", a) };
            audio.buttonPlayDown = Build.Audio("ButtonPlayDown", a, 0.3f);
            audio.buttonPlayUp = Build.Audio("ButtonPlayUp", a, 0.3f);
            // The prefab becomes StateChapterSelect.PrefabMonument.
            return Build.Prefab(root);
        }
    }
}
