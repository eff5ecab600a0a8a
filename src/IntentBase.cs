using UnityEngine;

/// <summary>
/// Base of all intents. Apply hands the intent to the executors of its own type on the
/// destination objects.
/// </summary>
public class IntentBase : MonoBehaviour
{
    public LogChecker Log;
    public GameObject[] DestinationObjects;

    public virtual void Apply()
    {
        if (DestinationObjects == null) return;

        // Only IIntentExecutor<exact runtime type> receives it.
        var executorType = typeof(IIntentExecutor<>).MakeGenericType(GetType());
        var onIntent = executorType.GetMethod("OnIntent");
        var args = new object[] { this };
        foreach (var go in DestinationObjects)
        {
            if (go == null) continue;
            foreach (var component in go.GetComponents<Component>())
            {
                if (!executorType.IsInstanceOfType(component)) continue;
                if (Log.Verbose()) Debug.Log($"{GetType().Name} -> {component.GetType().Name} on {go.name}");
                onIntent.Invoke(component, args);
            }
        }
    }
}
