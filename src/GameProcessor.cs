/*
 * Runs a gameplay session. Awake subscribes itself and the HUD coin and star controls to the event
 * aggregator. Start restores the saved statistics and generator state from the gameplay state,
 * generates the hero's next pattern, updates the generator from the stored progression pointer,
 * publishes an enter-session event and zooms the camera. Hero events then steer the level:
 * attaching feeds the hero's position to the generator, detaching fires the surface's detach
 * triggers, and death restarts the gameplay state after a delay. Arrow keys turn the camera around
 * the hero through RotateCamera.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Level.Generator;
using Mechanic;
using Mechanic.Geometry;
using Mechanic.Controller;
using GameGUI.Game;
using GameGUI;
using System;
using Events.Gameplay;
using Events;

public class GameProcessor : Alg.Singleton<GameProcessor>,
    Events.IHandle<EventHeroDead>,
    Events.IHandle<EventHeroOnAttachedSurface>,
    Events.IHandle<EventHeroOnDetachedSurface>
{
    public HeroControllerBase HeroController { get; set; }
    public EnvironmentManager EnvironmentManager { get; set; }

    public GameLib.Time.TimeScaleStack TimeScaleManager;
    public LevelGenerator LevelGen { get; set; }

    public SessionStatistic SessionStat;    

    /// <summary>
    /// The camera angle summed over incremental rotations; GameMath.clampAngle is applied to it
    /// before it reaches the camera.
    /// </summary>
    private Vector3 _angles = Vector3.zero;
    private StateGameplay _stateGameplay;

    protected override void Awake()
    {
        base.Awake();

        EventAggregator.Subscribe(this);

        _stateGameplay = Alg.Singleton<AppStateManager>.Instance.GetState(typeof(StateGameplay)) as StateGameplay;

        ScreenHUD hudScreen = _stateGameplay.ScreenHUD;
        HUDCoin hudCoin = hudScreen.GetCoinControl();
        HUDStar hudStar = hudScreen.GetStarControl();

        EventAggregator.Subscribe(hudCoin);
        EventAggregator.Subscribe(hudStar);
    }

    private void Start()
    {
        // Keeps the device screen from dimming or sleeping for the whole session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartGame();
    }

    public void Handle(EventHeroDead message)
    {
         StartCoroutine(CharacterRespawning());
    }

    private void StartGame()
    {
        SessionStat = _stateGameplay.SavedSessionStat;

        LevelGen.CurrentState.SetData(ref _stateGameplay.SavedGameState);

        LevelGen.GenerateHeroNextPattern();

        LevelGen.UpdateGenerator(LevelGen.CurrentState.GetProgressionPointer());

        EventAggregator.Publish(new Events.EventEnterSession());

        Alg.Singleton<CameraController>.Instance.Clear(3f);
        
        
        Alg.Singleton<CameraController>.Instance.SetZoom(6f, 2f, Ease.Linear);        
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // Each arrow adds a quarter turn: left and right about y, up and down about z.
            RotateCamera(new Vector3(0f, -90f, 0f), 6f, 0.5f, true, Ease.Linear, Ease.Linear);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            RotateCamera(new Vector3(0f, 90f, 0f), 6f, 0.5f, true, Ease.Linear);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            RotateCamera(new Vector3(0f, 0f, -90f), 6f, 0.5f, true, Ease.Linear);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            RotateCamera(new Vector3(0f, 0f, 90f), 6f, 0.5f, true, Ease.Linear);
        }

    }

    public void RotateCamera(Vector3 newAngles, float zoom, float rotationTime, bool increment,
        DG.Tweening.Ease easeRotation = Ease.Linear, DG.Tweening.Ease easeZoom = Ease.Linear,
        bool bulletTime = true, 
        CameraController.RotationFinishCallbackDelegate finishRotationCallback = null)
    {
        // A request made while the camera is still turning is dropped before _angles changes, so
        // the stored angle keeps matching the camera.
        if (Alg.Singleton<CameraController>.Instance.IsStillRotating())
        {
            if (LogChecker.Verbose() && LogChecker.Filter("Gameplay:Camera", Color.yellow))
            {
                Debug.LogWarning("Camera is still rotating, but you try to rotate it again");
            }

            return;
        }

        // Example: two right-arrow presses from zero give y = 90 and then y = 180; with increment
        // false the angle is replaced outright.
        _angles = increment == false ? newAngles : (_angles + newAngles);

        Alg.Singleton<CameraController>.Instance.RotateAroundHero(GameMath.clampAngle(_angles), zoom, rotationTime,
            bulletTime, easeRotation, easeZoom, finishRotationCallback);
    }

    public void Handle(EventHeroOnAttachedSurface message)
    {
        // Uses the surface center recorded by the hero controller's last AttachHeroTo.
        LevelGen.UpdateGenerator(HeroController.GetLastAttachedPosition());
    }

    public void Handle(EventHeroOnDetachedSurface message)
    {
        // Each TriggerDetachSurface on the surface being left gets OnDetach.
        var triggers = message.Intersection.Surface.GetComponents<TriggerDetachSurface>();
        foreach (var tr in triggers)
        {
            tr.OnDetach();
        }
    }
    
    
    public void OnLevelRotated()
    {
        if (LogChecker.Verbose())
        {
        
            Debug.Log("OnLevelRotated: new level position " + Alg.Singleton<CameraController>.Instance.gameObject.transform.forward);
        }
    }

    /// <summary>
    /// Both values are stored on the gameplay state, which StartGame reads back when the next
    /// session starts.
    /// </summary>
    public void SaveState(ref LevelGeneratorStateData restorationStateData, 
        ref Mechanic.SessionStatistic restorationSessionStats)
    {
        _stateGameplay.SavedGameState = restorationStateData;
        
        _stateGameplay.SavedSessionStat = restorationSessionStats;
    }

    public void SaveSessionStats(ref SessionStatistic sessionStats)
    {
        _stateGameplay.SavedSessionStat = sessionStats;
    }
    
    IEnumerator CharacterRespawning()
    {
        Debug.Log("Character respawning routine");
        // Waits twice Conf.BlockFallingTime before the gameplay state is started again.
        yield return new WaitForSeconds(Conf.BlockFallingTime * 2f);

        Alg.Singleton<AppStateManager>.Instance.Start(typeof (StateGameplay), false);
    }
}
