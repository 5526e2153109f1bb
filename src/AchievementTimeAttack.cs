/// <summary>
/// Reports the highest normal best kill score across the timed-limited endless levels. It is
/// rechecked once per level change.
/// </summary>
public class AchievementTimeAttack : Achievement
{
    public AchievementTimeAttack()
    {
        key = "time_attack";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    /// <summary>
    /// Running maximum kept across checks, so the reported value never decreases.
    /// </summary>
    private float mostKills = 0;
    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;

        foreach (LevelInfo info in LevelSetup.EndlessLevels)
        {
            if (info.Mode == EndlessControl.EndlessMode.TimedLimited &&
                mostKills < info.endlessInfo.EndlessKillInfo.normalBest)
            {
                // For example, bests of 40 and 55 leave 55, which is then reported as is.
                mostKills = info.endlessInfo.EndlessKillInfo.normalBest;
            }
        }
        Report(mostKills);
    }

    public LevelInfo CurrentLevel { get; set; }
}
