using System;

/// <summary>
/// The script's place in Unity's execution order (lower runs earlier).
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ScriptExecutionOrderAttribute : Attribute
{
    public readonly int Order;

    public ScriptExecutionOrderAttribute(int order)
    {
        Order = order;
    }
}
