/// <summary>
/// Weapon kill counters plus bulletCut, which WeaponAchievement.Initialize also restores from the
/// save.
/// </summary>
public class KatanaAchievement : WeaponAchievement
{
    public float bulletCut;
}
