using System;
using UnityEngine;

/// <summary>
/// A log switch set per object or class: callers log only when the checker's level is at least the
/// message's level.
/// </summary>
[Serializable]
public class LogChecker
{
    public enum Level
    {
        Disabled,
        Important,
        Normal,
        Verbose
    }

    public Level LogLevel = Level.Important;
    /// <summary>
    /// Categories starting with this pass Filter; empty passes all.
    /// </summary>
    public string CategoryFilter = "";

    public LogChecker() { }

    public LogChecker(Level level)
    {
        LogLevel = level;
    }

    public bool Important() { return LogLevel >= Level.Important; }
    public bool Normal() { return LogLevel >= Level.Normal; }
    public bool Verbose() { return LogLevel >= Level.Verbose; }

    /// <summary>
    /// The color is the tint of the category's lines in Unity's console; plain output has none.
    /// </summary>
    public bool Filter(string category, Color color)
    {
        return string.IsNullOrEmpty(CategoryFilter) || category.StartsWith(CategoryFilter);
    }
}
