/// <summary>
/// Reports the jump-kill achievement once any jump kill has been counted. Resetting sets that
/// counter back to zero first, so the next tick does not report at once.
/// </summary>
public class AchievementJumpKill : Achievement
{
    public AchievementJumpKill()
    {
        key = "jump_kill";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (GameStats.WeaponAchievement.jumpKills > 0) Report();
    }

    public override void ResetAchievement()
    {
        GameStats.WeaponAchievement.jumpKills = 0;
        base.ResetAchievement();
    }
}
