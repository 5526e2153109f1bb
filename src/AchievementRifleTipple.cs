/// <summary>
/// Reports the rifle achievement once the highest kill count from a single shot, as GameStats
/// records it, reaches three or more.
/// </summary>
public class AchievementRifleTipple : Achievement
{
    public AchievementRifleTipple()
    {
        key = "rifle_kill_3";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (GameStats.RifleAchievement.GetHighestShotKills() > 2) Report();
    }
}
