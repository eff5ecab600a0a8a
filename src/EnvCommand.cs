/*
 * Base command run by EnvironmentManager; subclasses override Execute, and this version only logs
 * an error.
 */
using UnityEngine;

public class EnvCommand : MonoBehaviour
{
    public virtual void Execute(EnvironmentManager manager)
    {
        Debug.LogError("Command has an empty Execute!");
    }
}
