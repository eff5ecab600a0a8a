using UnityEngine;

public interface IIntentExecutor { }

/// <summary>
/// Intent.
/// Executor knows nothing about the sender.
/// From sender doesn't need to expose any fields required for binding and action,
/// like, 'dependentGameObject' or something.
/// Intent a plain data class with the sole purpose of transferring some data or passing an intent to another component,
/// module or app entirely.
/// </summary>
public interface IIntentExecutor<TIntent> : IIntentExecutor {
    /// <summary>
    /// Called with the intent data alone, with no reference back to the sender.
    /// </summary>
    void OnIntent(TIntent message);
}
