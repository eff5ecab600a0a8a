/*
 * Controls the camera rig: zoom, rotation around the hero, the follow target and a full-screen
 * fade image. Zoom is a plain field; SetZoom tweens it, and each LateUpdate copies it to the main
 * camera's orthographic size and field of view and to the culling camera's orthographic size.
 * RotateAroundHero can freeze game time by pushing a level onto the GameProcessor's time-scale
 * stack. The rotation tween then runs on unscaled time, and its completion pops that level and
 * tells the GameProcessor the level has rotated. Both fades tween the image's colour on unscaled
 * time.
 */
using Alg;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CameraController : Singleton<CameraController>
{
    public delegate void RotationFinishCallbackDelegate();

    public Camera Main;
    public Camera CullingCamera;
    public Follower Follower;
    public float Zoom;
    public Vector3 InitialRotation;

    [SerializeField] Image fadeImage;
    [SerializeField] float fadeDuration;
    [SerializeField] Color fadeColor;
    
    private Tweener _tweenerZoom;
    private Tweener _rotationTweener;
    /// <summary>
    /// The level returned by Push, kept so RotationFinishCallback can pop the same level.
    /// </summary>
    private int _timeScaleLevel;
    
    public AudioListener AudioListener { get; private set; }

    public void Start()
    {
        AudioListener = Main.GetComponent<AudioListener>();
        if (AudioListener == null)
            AudioListener = Main.gameObject.AddComponent<AudioListener>();
        fadeImage.color = Color.clear;
        fadeImage.gameObject.SetActive(false);
    }

    public bool RotateAroundHero(Vector3 angles, float zoom, float rotationTime, bool isFreezeGameTime, Ease rotationEasing = Ease.Linear, Ease zoomingEasing = Ease.Linear, RotationFinishCallbackDelegate rotationFinishCallback = null)
    {
        // Returns false while a rotation is still playing, so the caller knows nothing started.
        if (IsStillRotating())
            return false;

        if (isFreezeGameTime)
        {
            // The pushed scale is 0; SetUpdate(isFreezeGameTime) below lets the rotation tween run
            // on unscaled time in that case.
            _timeScaleLevel = Singleton<GameProcessor>.Instance.TimeScaleManager.Push(0f);
        }

        _rotationTweener = transform
            .DORotate(angles, rotationTime)
            .SetEase(rotationEasing)
            .OnComplete(() => { RotationFinishCallback(isFreezeGameTime, rotationFinishCallback); })
            .SetUpdate(isFreezeGameTime);
        // The zoom tweens over the same duration as the rotation.
        SetZoom(zoom, rotationTime, zoomingEasing);

        return true;
    }
    
    public void StopRotation()
    {
        // Killing the tween with complete runs OnComplete, so a time-scale freeze pushed for it is
        // popped.
        _rotationTweener.Kill(true);
    }

    void RotationFinishCallback(bool isFreezeGameTime, RotationFinishCallbackDelegate externalCallback)
    {
        // If there is no GameProcessor, the pop and the level-rotated notice are skipped, but the
        // caller's callback still runs.
        if (Singleton<GameProcessor>.Instance != null)
        {
            if (isFreezeGameTime)
            {
                Singleton<GameProcessor>.Instance.TimeScaleManager.Pop(_timeScaleLevel);
            }
            
            Singleton<GameProcessor>.Instance.OnLevelRotated();
        }
        if (externalCallback != null)
        {
            externalCallback();
        }
    }
    
    public bool IsStillRotating()
    {
        if (_rotationTweener == null)
            return false;
        
        return _rotationTweener.IsPlaying();
    }

    public void SetTargetFollow(Transform target)
    {
        Follower.Target = target;
    }

    public void SetZoom(float size, float duration, Ease easing = Ease.Linear)
    {
        // Tweens the Zoom field, not the cameras; LateUpdate passes the value on to them.
        _tweenerZoom = DOTween.To(() => Zoom, x => { Zoom = x; }, size, duration)
            .SetEase(easing);
    }

    /// <summary>
    /// Applies the zoom to the cameras at once instead of waiting for LateUpdate, kills any zoom
    /// tween so it cannot overwrite the value, and puts the rig back at the origin with its initial
    /// rotation.
    /// </summary>
    public void Clear(float zoom)
    {
        Zoom = zoom;
        Main.orthographicSize = Zoom;
        Main.fieldOfView = Zoom;
        CullingCamera.orthographicSize = Zoom;
        _tweenerZoom?.Kill();
        Follower.Target = null;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.Euler(InitialRotation);
    }

    public void FadeOut(TweenCallback fadeOutCallback = null)
    {
        fadeImage.DOColor(Color.clear, fadeDuration)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                // The image is hidden only after it has become fully transparent.
                fadeImage.gameObject.SetActive(false);
                if (fadeOutCallback != null)
                {
                    fadeOutCallback();
                }
            });
    }
    public void FadeIn(TweenCallback fadeInCallback = null)
    {
        // The image is shown before the tween starts so the fade is visible, and it stays shown
        // afterwards.
        fadeImage.gameObject.SetActive(true);
        fadeImage.DOColor(fadeColor, fadeDuration)
            .OnComplete(() =>
            {
                if (fadeInCallback != null)
                {
                    fadeInCallback();
                }
            })
            .SetUpdate(true);
    }

    private void LateUpdate()
    {
        Main.orthographicSize = Zoom;
        Main.fieldOfView = Zoom;
        CullingCamera.orthographicSize = Zoom;
    }

    public void SetHeight(float newHeight)
    {
        Vector3 newPosition = Main.transform.position;
        newPosition.y = newHeight;
        Main.transform.position = newPosition;
    }

    public void SetXAngle(float newXAngle)
    {
        // Only the pitch changes; yaw stays at 45 degrees and roll at 0.
        Main.transform.localEulerAngles = new Vector3(newXAngle, 45f, 0);
    }
}
