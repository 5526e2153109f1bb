// Does the engine's part for the achievement scene, and no more: builds the scene's objects,
// loads scenes, runs frames, raises a kill counter and sends events as the game would, then
// prints what the platform got and what was queued for display.
using System;
using System.IO;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

class Program
{
    static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "achievement-example-" + Guid.NewGuid());
        Console.WriteLine("== SHMenu");
        SceneManager.LoadScene("SHMenu");
        new GameObject("Origin").AddComponent<OriginSDK>();
        AchievementManager manager = BuildAchievementScene();
        PlayerLoop.Frames(5);
        manager.KatanaAchievement.primaryKill += 3;
        manager.WeaponAchievement.jumpKills += 1;
        manager.BehavioreTreeOwner.SendEvent("FirstBlood");
        SaveManager.Instance.SetValue("highestfinishedLevel", "Level01");
        PlayerLoop.Frames(10);

        Console.WriteLine("== Level01");
        SceneManager.LoadScene("Level01");
        manager = BuildAchievementScene();
        PlayerLoop.Frames(5);
        manager.BehavioreTreeOwner.SendEvent("SecretFound");
        PlayerLoop.Frames(10);

        Console.WriteLine("== What the platform got");
        foreach (string key in new[] { "katana_kill_100", "jump_kill", "game_completed" })
        {
            SystemAchievement achievement = SystemAchievementManager.Instance[key];
            Console.WriteLine(key + ": reports " + achievement.reportCount + ", last value " + achievement.reportedValue + ", completed " + achievement.isCompleted);
        }
        Console.WriteLine("granted ids: " + string.Join(", ", OriginSDK.Instance.GrantedAchievements));
    }

    // The achievement objects, as each scene holds them.
    static AchievementManager BuildAchievementScene()
    {
        new GameObject("Text").AddComponent<TextManager>();
        GameObject go = new GameObject("Achievements");
        go.SetActive(false);
        go.AddComponent<Blackboard>();
        go.AddComponent<BehaviourTreeOwner>();
        go.AddComponent<WeaponAchievement>();
        go.AddComponent<KatanaAchievement>();
        go.AddComponent<PistolAchievement>();
        go.AddComponent<ShotgunAchievement>();
        go.AddComponent<RifleAchievement>();
        go.AddComponent<MeleeAchievement>();
        go.AddComponent<GameAchievement>();
        go.AddComponent<LevelData>();
        AchievementManager manager = go.AddComponent<AchievementManager>();
        go.SetActive(true);
        return manager;
    }
}
