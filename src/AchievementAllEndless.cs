/// <summary>
/// Reports the all-endless achievement when no endless level, apart from one whose scene name is
/// "foo", is still locked. The check runs once each time the current level changes.
/// </summary>
public class AchievementAllEndless : Achievement
{
    public AchievementAllEndless()
    {
        key = "all_endlless";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public LevelInfo CurrentLevel { get; set; }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;

        for (int i = 0; i < LevelSetup.EndlessLevels.Count; i++)
        {
            LevelInfo info = LevelSetup.EndlessLevels[i];
            if (info.SceneFileName != "foo" && info.endlessInfo.isLocked) return;
        }
        Report();
    }
}
