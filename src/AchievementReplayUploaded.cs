/// <summary>
/// Calls Report on every tick while the saved repleyUploaded flag is true, until the achievement is
/// completed.
/// </summary>
public class AchievementReplayUploaded : Achievement
{
    public AchievementReplayUploaded()
    {
        key = "replay_uploaded";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if ((bool)SaveManager.Instance.GetValue("repleyUploaded", false)) Report();
    }
}
