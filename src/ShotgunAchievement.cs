using System.Collections.Generic;
using System.Linq;

public class ShotgunAchievement : WeaponAchievement
{
    /// <summary>
    /// Kills of each shot, added by the weapons code.
    /// </summary>
    public List<int> shotKills = new List<int>();

    public int GetHighestShotKills()
    {
        return shotKills.Count > 0 ? shotKills.Max() : 0;
    }
}
