/*
 * App state that runs a level. On enter it sets up an orthographic camera and publishes
 * EventStartLevel. Only when the static restart counter is zero does it initialise level and
 * session data. It then pushes the HUD, instantiates the game prefab and its child prefabs, and
 * wires the generator, hero controller and environment manager into the GameProcessor. On leave it
 * pops the HUD and tears these objects down. RestartGameSession zeroes the counter and restarts
 * this state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GameGUI;
using Mechanic;
using Mechanic.Controller;
using UnityEngine;
using Level.Generator;
using Events;

public class StateGameplay: AppStateManager.IAppState
{
    public SimpleGUI GUI;
    public GameObject PrefabGame;
    public GameObject PrefabLevelGenerator;
    public GameObject PrefabHeroController;
    public GameObject PrefabEnvironmentManager;
    public GameObject PrefabParallaxBackground;
    public GameObject PrefabAffectManager;

    private GameProcessor _gameProcessor;
    private LevelGenerator _levelGenerator;
    private HeroControllerBase _heroController;

    public ScreenHUD ScreenHUD { get; set; }
    public LevelGeneratorStateData SavedGameState;
    public SessionStatistic SavedSessionStat { get; set; }
    /// <summary>
    /// Static, so it survives re-entry. It must already exist before the first AppStateEnter
    /// (RestartSession can create it), because SessionRestartCount is read before SetInitialStates
    /// can create it.
    /// </summary>
    public static SessionStatisticCrossCutting SessionStatCrossCutting;
    public LevelConfiguration LevelConfig;
    
    public LevelConfiguration DevTestLevelList;

    public LogChecker Log;

    /// <summary>
    /// Replaces the shared stats object, so the next entry reads the new object's restart counter.
    /// </summary>
    public void RestartSession()
    {
        SessionStatCrossCutting = new SessionStatisticCrossCutting();
    }

    private void PrepareCamera()
    {
        Camera.main.orthographic = true;
        Alg.Singleton<CameraController>.Instance.Clear(6f);
        Alg.Singleton<CameraController>.Instance.SetHeight(10f);
        Alg.Singleton<CameraController>.Instance.SetXAngle(35.264f);
        Alg.Singleton<CameraController>.Instance.Follower.targetOffset = new Vector3(0.8f, 0, 0);
        Alg.Singleton<CameraController>.Instance.SetTargetFollow(null);
        Alg.Singleton<CameraController>.Instance.FadeOut(null);

        var skyboxGradient = Alg.Singleton<CameraController>.Instance.gameObject.GetComponent<SkyboxGradient>();
        // set colors from FRD
        var skyboxColor1 = new Color(0.015686275f, 0.023529412f, 0.043137256f, 1.0f);
        var skyboxColor2 = new Color(0.27450982f, 0.59607846f, 0.4117647f, 1.0f);
        skyboxGradient.SetColor1(skyboxColor1);
        skyboxGradient.SetColor2(skyboxColor2);
    }

    public override void AppStateEnter(bool animated)
    {
        Debug.Log($"Starting level {LevelConfig.name}");

        PrepareCamera();

        // Trace: a fresh entry has count 0, so isRestart is false, SetInitialStates runs and the
        // count becomes 1. A later entry sees 1, so isRestart is true and the saved state is kept.
        EventAggregator.Publish(new EventStartLevel()
        {
            isRestart = SessionStatCrossCutting.SessionRestartCount != 0,
            levelId = LevelConfig.name
        });
        
        // SetInitialStates replaces SessionStatCrossCutting, so the increment below lands on the
        // new object.
        if (SessionStatCrossCutting.SessionRestartCount == 0)
        {
            SetInitialStates();
        }

        SessionStatCrossCutting.SessionRestartCount++;
        GUI.PushScreen("Screen.HUD");
        // The as-cast yields null if the top screen is not a ScreenHUD.
        ScreenHUD = GUI.PeekScreen() as ScreenHUD;

        var game = Instantiate(PrefabGame, transform);
        var generator = Instantiate(PrefabLevelGenerator, game.transform);
        generator.name = $"Level.{LevelConfig.name}";
        
        var heroController = Instantiate(PrefabHeroController, game.transform);
        var envController = Instantiate(PrefabEnvironmentManager, game.transform);

        // A missing parallax prefab only logs a warning when Log.Important() allows it; the level
        // still starts.
        if (!PrefabParallaxBackground)
        {
            if (Log.Important())
            {
                Debug.LogWarning("No parallax background prefab specified, please add");
            }
        }
        else
        {
            Instantiate(PrefabParallaxBackground, game.transform);
        }

        var affectManager = Instantiate(PrefabAffectManager, game.transform);

        _gameProcessor = game.GetComponent<GameProcessor>();
        _levelGenerator = generator.GetComponent<LevelGenerator>();
        _heroController = heroController.GetComponent<HeroControllerBase>();
        
        // This assignment comes after SetInitialStates, which may have swapped LevelConfig for
        // DevTestLevelList.
        _levelGenerator.LevelConfig = LevelConfig;

        _gameProcessor.LevelGen = _levelGenerator;
        _gameProcessor.HeroController = _heroController;
        _gameProcessor.EnvironmentManager = envController.GetComponent<EnvironmentManager>();
        _gameProcessor.EnvironmentManager.Init(_heroController);
        
    }

    /// <summary>
    /// In test mode, the dev list replaces LevelConfig before preloading. The preload and the
    /// initial generator state therefore use it; that state is built from ChunkConfigs[0], which
    /// must exist.
    /// </summary>
    public void SetInitialStates()
    {
        if(Alg.Singleton<PatternProvider>.Instance.IsInTestMode())
        {
            LevelConfig = DevTestLevelList;
        }
        Alg.Singleton<PatternProvider>.Instance.PreloadLevel(LevelConfig);
        LevelGeneratorStateData.CreateData(LevelConfig.Data.ChunkConfigs[0], out SavedGameState, LevelGenerator.RndIndependent);
        SavedSessionStat = new SessionStatistic();
        SessionStatCrossCutting = new SessionStatisticCrossCutting();
    }

    /// <summary>
    /// Unity's Destroy is deferred to the end of the frame. GameProcessor and AffectManager are
    /// removed through the singleton helper rather than directly.
    /// </summary>
    public override void AppStateLeave(bool animated)
    {
        GUI.PopScreen();
        Destroy(_levelGenerator.gameObject);
        Destroy(_heroController.gameObject);
        Alg.Singleton<GameProcessor>.KillGameObject();
        Alg.Singleton<AffectManager>.KillGameObject();
        Alg.Singleton<GameGUI.Game.SingleMessage>.Instance.Clear();
    }

    /// <summary>
    /// Zeroing the counter makes the next AppStateEnter rerun SetInitialStates and publish
    /// isRestart as false. GC.Collect then forces a managed collection.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    public static void RestartGameSession()
    {
        SessionStatCrossCutting.SessionRestartCount = 0;

        Alg.Singleton<AppStateManager>.Instance.Start(typeof(StateGameplay), false);
        GC.Collect();
    }
}
