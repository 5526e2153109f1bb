/// <summary>
/// Defines two achievements, rich_presence and leaderboard, whose Tick methods never call Report.
/// XboxPresence exposes the current level directly from LevelSetup.
/// </summary>
public class XboxPresence : Achievement
{
    public XboxPresence()
    {
        key = "rich_presence";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    /// <summary>
    /// Read-only and not stored, so it always returns LevelSetup's current level.
    /// </summary>
    public LevelInfo CurrentLevel
    {
        get
        {
            return LevelSetup.CurrentLevelInfo;
        }
    }

    public override void Tick()
    {
        if (systemAchivement == null) return;
    }
}

public class XboxLeaderbords : Achievement
{
    public XboxLeaderbords()
    {
        key = "leaderboard";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public override void Tick()
    {

    }
}
