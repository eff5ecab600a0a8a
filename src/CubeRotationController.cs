/*
 * Turns the chapter cube in 90-degree steps about its local y axis and keeps a chapter index in
 * step with it. A mouse press starts a swipe whose progress tilts the cube by up to 45 degrees. A
 * completed swipe hands over to an automatic turn, and a release without a turn tweens the cube
 * back. _isTweening blocks presses and turns until the current tween ends, and OnBeginRotation and
 * OnFinishRotation wrap each automatic turn.
 */
using UnityEngine;
using GameLib.Direction;
using GameLib;
using DG.Tweening;
using System; 
public class CubeRotationController : MonoBehaviour, GameLib.GestureDetector.IListener
{
    private Vector3 _initialAngles;
    /// <summary>
    /// Set by an automatic turn so that OnMouseUp does not tween the cube back over it.
    /// </summary>
    private bool _isRotationComplete = false;
    private bool _isTweening = false;
    
    /// <summary>
    /// Starts at 0 and wraps between 0 and 1.
    /// </summary>
    public int _currentIndex { get; set; }

    public Action OnFinishRotation;
    public Action OnBeginRotation;

    

    private void FixedUpdate()
    {
    }

    private const int chapCount = 2;

    public void OnMouseDown()
    {
        if (_isTweening) return;
        GestureDetector.MakeSwipe(gameObject, this, RelativeDirection.Center);

        _initialAngles = transform.localEulerAngles;
        _isRotationComplete = false;
    }

    public void OnMouseUp()
    {
        // Without a turn, the cube returns to its press angle with x and z zeroed, and input stays
        // blocked until the bounce ends.
        if (_isRotationComplete == false)
        {
            _initialAngles.x = _initialAngles.z = 0f;
            transform.DOLocalRotate(_initialAngles, 0.5f)
                .SetEase(Ease.OutBounce)
                .OnComplete(() =>
                {
                    _isTweening = false;
                });

            _isTweening = true;
        }
    }

    public void OnGestureProgress(float ratio, Vector3 directionNormalized, bool isComplete)
    {
        Vector3 eulerAngles = transform.localEulerAngles;
        // Example: a swipe half way to the right (x = 1, ratio = 0.5) sets y to 22.5 degrees below
        // its start angle.
        eulerAngles.y = _initialAngles.y - 45f * directionNormalized.x * ratio;
        transform.localEulerAngles = eulerAngles;

        if (isComplete)
        {
            // Turns from where the swipe started as the matching arrow button does.
            transform.localEulerAngles = _initialAngles;
            if (directionNormalized.x > 0f) RotateRightAuto();
            else if (directionNormalized.x < 0f) RotateLeftAuto();
        }
    }

    public void RotateLeftAuto()
    {
        if (_isTweening)
        {
            return;
        }

        if (OnBeginRotation != null)
        {
            OnBeginRotation.Invoke();
        }

        _initialAngles = transform.localEulerAngles;

        // Vector3.left.x is -1, so the target y is the current y plus 90.
        Vector3 targetAngles = new Vector3(_initialAngles.x, _initialAngles.y - 90f * Vector3.left.x, _initialAngles.z);
        targetAngles.x = targetAngles.z = 0f;

        transform.DOLocalRotate(targetAngles, 0.8f).OnComplete(_onRotationComplete);

        _currentIndex -= 1;
        // Decrementing from 0 wraps to 1.
        if (_currentIndex < 0)
            _currentIndex = 1;

        _isRotationComplete = true;
        _isTweening = true;
    }

    public void RotateRightAuto()
    {
        if (_isTweening)
        {
            return;
        }

        if (OnBeginRotation != null)
        {
            OnBeginRotation.Invoke();
        }

        _initialAngles = transform.localEulerAngles;

        Vector3 targetAngles = new Vector3(_initialAngles.x, _initialAngles.y - 90f*Vector3.right.x, _initialAngles.z);
        
        targetAngles.x = targetAngles.z = 0f;

        transform.DOLocalRotate(targetAngles, 0.8f).OnComplete(_onRotationComplete);

        // Example: 1 + 1 = 2, and 2 % 2 wraps back to 0.
        _currentIndex += 1;
        _currentIndex %= chapCount;
        _currentIndex = Mathf.Abs(_currentIndex);

        _isRotationComplete = true;
        _isTweening = true;
    }

    private void _onRotationComplete()
    {
        _isTweening = false;

        if (OnFinishRotation != null)
        {
            OnFinishRotation.Invoke();
        }
    }
}
