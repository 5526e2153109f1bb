/// <summary>
/// Calls Report once for each endless kill gained since the last tick. Counting starts from the
/// kill total seen at construction.
/// </summary>
public class AchievementEndlessKill : Achievement
{
    public AchievementEndlessKill()
    {
        key = "endlless_kill_1001";
        systemAchivement = SystemAchievementManager.Instance[key];

        prevValue = (int)GameStats.WeaponAchievement.endlessKills;
    }

    /// <summary>
    /// Kill total already accounted for; kills made before construction are never reported.
    /// </summary>
    int prevValue;
    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (prevValue < (int)GameStats.WeaponAchievement.endlessKills)
        {
            // For example, a rise from 5 to 8 kills calls Report three times.
            for (int i = 0; i < (int)GameStats.WeaponAchievement.endlessKills - prevValue; i++)
            {
                Report();
            }
            prevValue = (int)GameStats.WeaponAchievement.endlessKills;
        }
    }

    public override void FillAchievement()
    {
        SystemAchievementManager.Instance[key].FillAchievement(2000);
    }
}
