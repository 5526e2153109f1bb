/// <summary>
/// Calls Report once for each primary melee kill gained since the last tick. Counting starts from
/// the melee kill total seen at construction.
/// </summary>
public class AchievementMeleeKill : Achievement
{
    public AchievementMeleeKill() 
    {
        key = "melee_kill_100";
        systemAchivement = SystemAchievementManager.Instance[key];

        prevValue = (int)GameStats.MeleeAchievement.primaryKill;
    }

    /// <summary>
    /// Kill total already accounted for; kills before construction are never reported.
    /// </summary>
    int prevValue;

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if(prevValue < (int)GameStats.MeleeAchievement.primaryKill)
        {
            // For example, a rise from 0 to 2 kills calls Report twice.
            for(int i = 0; i < (int)GameStats.MeleeAchievement.primaryKill - prevValue; i++)
            {
                Report();
            }
            prevValue = (int)GameStats.MeleeAchievement.primaryKill;
        }
    }

    public override void FillAchievement()
    {
        SystemAchievementManager.Instance[key].FillAchievement(100);
    }
}
