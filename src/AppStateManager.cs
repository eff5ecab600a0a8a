using System;
using UnityEngine;

/// <summary>
/// Switches between the app states, which are components under the manager's object.
/// </summary>
public class AppStateManager : Alg.Singleton<AppStateManager>
{
    public abstract class IAppState : MonoBehaviour
    {
        public abstract void AppStateEnter(bool animated);
        public abstract void AppStateLeave(bool animated);
    }

    [Tooltip("State entered on Start")]
    public IAppState InitialState;

    private IAppState _currentState;

    private void Start()
    {
        if (InitialState != null)
        {
            Start(InitialState.GetType());
        }
    }

    public IAppState GetState(Type type)
    {
        foreach (var state in GetComponentsInChildren<IAppState>(true))
        {
            if (state.GetType() == type) return state;
        }
        return null;
    }

    /// <summary>
    /// Leaves the current state and enters the given one; entering the current state restarts it.
    /// </summary>
    public void Start(Type type, bool animated = true)
    {
        if (_currentState != null)
        {
            _currentState.AppStateLeave(animated);
        }
        _currentState = GetState(type);
        _currentState.AppStateEnter(animated);
    }
}
