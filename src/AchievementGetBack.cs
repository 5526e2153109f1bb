/// <summary>
/// Calls Report whenever the saved displayBetaEnding flag differs from its value on the previous
/// tick. That stored value starts as false, so the first tick after the flag turns true reports.
/// </summary>
public class AchievementGetBack : Achievement
{
    public AchievementGetBack()
    {
        key = "get_back_to_system";
        systemAchivement = SystemAchievementManager.Instance[key];
    }
    bool prevValue;
    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (prevValue != (bool)SaveManager.Instance.GetValue("displayBetaEnding", false)) Report();

        prevValue = (bool)SaveManager.Instance.GetValue("displayBetaEnding", false);
    }
}
