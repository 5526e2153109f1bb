/// <summary>
/// Reports the hacking-read achievement when the saved allHackingRead flag is true. The game must
/// also be on the SHMenu scene or have no current level.
/// </summary>
public class AchievementHackingRead : Achievement
{
    public AchievementHackingRead()
    {
        key = "hacking_read";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (LevelSetup.CurrentLevelInfo != null && LevelSetup.CurrentLevelInfo.SceneFileName != "SHMenu") return;

        if (!(bool)SaveManager.Instance.GetValue("allHackingRead", false)) return;

        Report();
    }

    /// <summary>
    /// Clears the saved flag first, so Tick cannot report again right after the reset.
    /// </summary>
    public override void ResetAchievement()
    {
        SaveManager.Instance.SetValue("allHackingRead", false);
        base.ResetAchievement();
    }

    /// <summary>
    /// Sets the saved flag so the stored state matches the completed achievement.
    /// </summary>
    public override void CompleteAchievement()
    {
        SaveManager.Instance.SetValue("allHackingRead", true);
        base.CompleteAchievement();
    }
}
