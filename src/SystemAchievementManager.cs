using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The platform's achievements by key, one OriginAchievement per entry of the shipped
/// definitions file.
/// </summary>
public class SystemAchievementManager
{
    public static SystemAchievementManager Instance = new SystemAchievementManager();

    Dictionary<string, SystemAchievement> achievements = new Dictionary<string, SystemAchievement>();

    public SystemAchievementManager()
    {
        foreach (XElement element in XDocument.Parse(Resources.Load("OriginAchievements").ToString()).Root.Elements())
        {
            string key = element.Attribute("key").Value;
            achievements[key] = new OriginAchievement(key, element);
        }
    }

    /// <summary>
    /// Null where the platform has no achievement for key.
    /// </summary>
    public SystemAchievement this[string key]
    {
        get
        {
            SystemAchievement achievement;
            achievements.TryGetValue(key, out achievement);
            return achievement;
        }
    }

    public bool SystemReady()
    {
        return OriginSDK.Instance != null;
    }

    public void Update()
    {
        if (SystemReady())
            OriginSDK.Instance.Update();
    }
}
