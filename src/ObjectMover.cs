/*
 * Base for movers, giving listeners a start event that carries the movement's duration in seconds.
 */
using System;
using UnityEngine;

public abstract class ObjectMover : MonoBehaviour
{
    public event Action<float> OnStartMovement;

    public void RaiseStartMovement(float duration)
    {
        if (OnStartMovement != null)
        {
            OnStartMovement(duration);
        }
    }
}
