/// <summary>
/// Reports story progress as a percentage, based on the highest finished level stored in the save
/// data. It is rechecked once per level change and skipped while no level name is saved.
/// </summary>
public class AchievementGameCompleted : Achievement
{
    public AchievementGameCompleted()
    {
        key = "game_completed";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    private LevelInfo CurrentLevel;
    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;

        string levelName = (string)SaveManager.Instance.GetValue("highestfinishedLevel", null);

        if (levelName == null) return;

        LevelInfo levelInfo = LevelSetup.GetLevelInfoByUniqueSHName(levelName);

        // Divides the level ID by the level count minus two. For example, ID 10 with 22 levels
        // gives 10 / 20 = 0.5, reported as 50, and the clamp keeps the ratio within 0..1.
        float progress = (float)levelInfo.ID / (float)(LevelSetup.Levels.Count - 2);
        progress = UnityEngine.Mathf.Clamp01(progress); // prevent negative values
        Report(progress * 100f);
    }
}
