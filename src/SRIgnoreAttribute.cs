using System;

/// <summary>
/// Marks a class that tools scanning the scripts skip.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SRIgnoreAttribute : Attribute
{
}
