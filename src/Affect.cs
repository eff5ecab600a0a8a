/*
 * Models effects as objects with a single Apply method. GetInstance maps each AffectType value to
 * a configured instance. The score, star and speed subclasses each change state held by the
 * GameProcessor singleton when they are applied.
 */
using Alg;
using Mechanic.Geometry;

/// <summary>
/// An effect on the level or the session, applied through the AffectManager.
/// </summary>
public abstract class Affect
{
    public enum AffectType
    {
        BlocksFall,
        GiveScore1,
        GiveScore2,
        GiveScore5,
        GiveStar,
        HeroSpeedUp,
        HeroSpeedDown
    }

    public abstract void Apply();

    /// <summary>
    /// Returns a new object on each call; a value that matches no case returns null.
    /// </summary>
    public static Affect GetInstance(AffectType type)
    {
        switch (type)
        {
            case AffectType.BlocksFall:
                // No blocks: every pattern of the level falls.
                return new AffectBlocksFall(BaseDisappearAnimation.DisappearType.Falling, null, 0, 0, 0, false);
            case AffectType.GiveScore1:
                return new AffectGiveScore(Conf.ScoreLow);
            case AffectType.GiveScore2:
                return new AffectGiveScore(Conf.ScoreMedium);
            case AffectType.GiveScore5:
                return new AffectGiveScore(Conf.ScoreHigh);
            case AffectType.GiveStar:
                return new AffectGiveStar();
            case AffectType.HeroSpeedUp:
                return new AffectHeroSpeed(true);
            case AffectType.HeroSpeedDown:
                return new AffectHeroSpeed(false);
        }
        return null;
    }
}

public class AffectGiveScore : Affect
{
    private readonly int _score;

    public AffectGiveScore(int score)
    {
        _score = score;
    }

    public override void Apply()
    {
        // Adds the amount fixed at construction; GiveScore1, GiveScore2 and GiveScore5 differ only
        // in which Conf value they pass.
        Singleton<GameProcessor>.Instance.SessionStat.Score += _score;
    }
}

public class AffectGiveStar : Affect
{
    public override void Apply()
    {
        Singleton<GameProcessor>.Instance.SessionStat.Stars++;
    }
}

/// <summary>
/// Moves the hero's speed to the next (faster) or previous level.
/// </summary>
public class AffectHeroSpeed : Affect
{
    private readonly bool _isFaster;

    public AffectHeroSpeed(bool isFaster)
    {
        _isFaster = isFaster;
    }

    public override void Apply()
    {
        var speed = Singleton<GameProcessor>.Instance.HeroController.GetSpeedProcessor();
        // Steps one level from the current one, the neighbour being chosen by the speed
        // processor's NextLevel or PrevLevel.
        speed.SwitchToLevel(_isFaster ? speed.NextLevel(speed.Level) : speed.PrevLevel(speed.Level));
    }
}
