using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host: starts a fresh run and builds the scenes the tests need.
static class Game
{
    public static StringWriter Log;
    static readonly List<ChallengeInfo> challenges = GameplayModifiers.AllChallenges;

    // Ends the last run and starts a new player with an empty save, in scene.
    public static void Reset(string scene = "SHMenu")
    {
        PlayerLoop.Quit();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid());
        Restart();
        SystemAchievementManager.Instance = new SystemAchievementManager();
        AchievementManager.GlobalAchievementC = null;
        typeof(AchievementManager).GetField("completedCAchievement", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameplayModifiers.AllChallenges = challenges;
        LevelSetup.challengesPrepared = true;
        SceneManager.LoadScene(scene);
        Log = new StringWriter();
        Console.SetOut(Log);
    }

    // A new start of the game on the same save file.
    public static void Restart()
    {
        SaveManager.Instance = new SaveManager();
        AchievementSerializer.Instance = new AchievementSerializer();
    }

    public static GameObject Inactive(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        return go;
    }

    // The achievement scene: the platform (unless left out), the text manager and the manager's
    // object with every component it looks up.
    public static AchievementManager Achievements(bool platform = true)
    {
        if (platform)
            new GameObject("Origin").AddComponent<OriginSDK>();
        new GameObject("Text").AddComponent<TextManager>();
        GameObject go = Inactive("Achievements");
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

    public static SystemAchievement Platform(string key)
    {
        return SystemAchievementManager.Instance[key];
    }
}
