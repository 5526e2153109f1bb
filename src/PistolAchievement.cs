/// <summary>
/// Pistol counters; adds nothing to WeaponAchievement but its own save-key prefix.
/// </summary>
public class PistolAchievement : WeaponAchievement
{
}
