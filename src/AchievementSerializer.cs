/*
 * Initialize replaces the in-memory list with the saved one, split on ';' with empty pieces
 * dropped, so an absent key gives an empty list; until it runs, CheckAchievement sees none.
 * AchievementCompleted skips duplicates, then rewrites and saves the whole joined list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the names of completed tree achievements in the save, under "achievements".
/// </summary>
public class AchievementSerializer
{
    public static AchievementSerializer Instance = new AchievementSerializer();

    List<string> completed = new List<string>();

    public void Initialize()
    {
        string saved = (string)SaveManager.Instance.GetValue("achievements", string.Empty);
        completed = new List<string>(saved.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
    }

    public bool CheckAchievement(string name)
    {
        return completed.Contains(name);
    }

    public void AchievementCompleted(string name)
    {
        if (!completed.Contains(name))
            completed.Add(name);
        SaveManager.Instance.SetValue("achievements", string.Join(";", completed));
        SaveManager.Instance.Save();
    }
}
