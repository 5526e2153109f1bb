/// <summary>
/// Shotgun counters; adds nothing to WeaponAchievement but its own save-key prefix.
/// </summary>
public class ShotgunAchievement : WeaponAchievement
{
}
