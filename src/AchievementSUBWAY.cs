/// <summary>
/// Reports the subway achievement from a saved flag, checked once per level change. Resetting
/// clears that flag in the save data dictionary before the base reset.
/// </summary>
public class AchievementSUBWAY : Achievement
{
    public AchievementSUBWAY()
    {
        key = "subway";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public LevelInfo CurrentLevel { get; set; }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;

        if ((bool)SaveManager.Instance.GetValue("subway", false)) Report();
    }

    public override void ResetAchievement()
    {
        SaveManager.Instance.SaveData["subway"] = false;

        base.ResetAchievement();
    }
}
