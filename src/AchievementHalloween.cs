/// <summary>
/// Calls Report on every tick while the saved halloween flag is true, until the achievement is
/// completed.
/// </summary>
public class AchievementHalloween : Achievement
{
    public AchievementHalloween()
    {
        key = "halloween";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if ((bool)SaveManager.Instance.GetValue("halloween", false)) Report();
    }
}
