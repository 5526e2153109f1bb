/// <summary>
/// Reports the secrets achievement once every level's found-secret count equals its secret total.
/// The check runs only when the current level changes.
/// </summary>
public class AchievementAllSecrets : Achievement
{

    public AchievementAllSecrets()
    {
        key = "secrets_found";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public LevelInfo CurrentLevel { get; set; }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;

        for (int i = 0; i < LevelSetup.Levels.Count; i++)
        {
            LevelInfo info = LevelSetup.Levels[i];
            // One level short of its total ends the check until the next level change.
            if (info.SecretsFound() != info.Secrets) return;
        }
        Report();
    }
} 
