using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Kill counters of one weapon and the kills of each of its shots, raised by the weapons code.
/// Initialize restores the saved counts of every weapon component on this object, saved under
/// "TypeName.field".
/// </summary>
public class WeaponAchievement : MonoBehaviour
{
    /// <summary>
    /// The weapon in hand, set by the weapons code; Initialize starts it at this component.
    /// </summary>
    public static WeaponAchievement CurrentWeapon;

    public float endlessKills;
    public float jumpKills;
    public float headshotKill;
    public float bulletDestroyed;
    public float primaryKill;
    public float throwKill;

    public List<int> shotKills = new List<int>();

    public void Initialize()
    {
        CurrentWeapon = this;
        foreach (WeaponAchievement weapon in GetComponents<WeaponAchievement>())
        {
            foreach (FieldInfo field in weapon.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(float))
                    field.SetValue(weapon, Convert.ToSingle(SaveManager.Instance.GetValue(weapon.GetType().Name + "." + field.Name, field.GetValue(weapon))));
            }
        }
    }

    public int GetHighestShotKills()
    {
        return shotKills.Count > 0 ? shotKills.Max() : 0;
    }
}
