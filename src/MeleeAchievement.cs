/// <summary>
/// Melee counters; adds nothing to WeaponAchievement but its own save-key prefix.
/// </summary>
public class MeleeAchievement : WeaponAchievement
{
}
