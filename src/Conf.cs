using UnityEngine;
using GameLib.Random;

public static class Conf
{
    public static float HeroDefaultRotationRadius = 1.15f;
    public static float HeroPlaneChangingRotationSpeed = 0.02f;
    public static float HeroFallDeadTime = 2f;
    
    /// <summary>
    /// Spacing between attach and detach shakes, so they do not land on the same frame.
    /// </summary>
    public static float DelayAttachDetachShaking = 0.05f; // Increase it when attach/detach shook at the same frame
    
    public static float BlockShakeTime = 0.18f; // time of shake animation
    public static float BlockShakeLen = 0.06f;  // individual shake length ( from rotate 0 to BlockShakeLen)
    public static DG.Tweening.Ease BlockShakingEase = DG.Tweening.Ease.InOutCubic; // ease of the shake animationn

    /// <summary>
    /// Each block draws a random appear delay and duration from these ranges.
    /// </summary>
    public static Range BlockAppearDelay = new Range(0f, 0.7f);    // delay of the appearing animations
    public static Range BlockAppearingTime = new Range(1f, 1.4f);   // time of the appearing animations
    public static float BlockAppearingHeight = 20;  // total length of the appear animation
    public static DG.Tweening.Ease BlockAppearingEase = DG.Tweening.Ease.InOutQuad;  // ease of the appear animation

    
    public static float BlockFallingHeight = 30;    // total length of the falling animation
    public static float BlockFallingTime = 2f; // time of the falling animations
    public static DG.Tweening.Ease BlockFallingEase = DG.Tweening.Ease.InCirc;  // ease of the falling animation
    
    public static bool CanAttachAppearingBlocks = false;



    //GUI
    public static int ScoreLow = 1;
    /// <summary>
    /// Score thresholds for the GUI, in increasing order.
    /// </summary>
    public static int ScoreMedium = 3;
    public static int ScoreHigh = 7;
}
