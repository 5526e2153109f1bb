using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The story and endless levels of the shipped LevelList, in its order: a story level's ID is its
/// place in the list.
/// </summary>
public static class LevelSetup
{
    public static List<LevelInfo> Levels = Load("level");
    public static List<LevelInfo> EndlessLevels = Load("endless");
    public static bool challengesPrepared;

    static LevelInfo currentLevel;
    static int currentSceneHandle;

    /// <summary>
    /// The level of the active scene, made anew each time a scene loads; null where the scene is
    /// not a level.
    /// </summary>
    public static LevelInfo CurrentLevelInfo
    {
        get
        {
            Scene scene = SceneManager.GetActiveScene();
            if (scene.handle != currentSceneHandle)
            {
                currentSceneHandle = scene.handle;
                LevelInfo level = Levels.Concat(EndlessLevels).FirstOrDefault(l => l.SceneFileName == scene.name);
                currentLevel = level == null ? null : new LevelInfo(level.SceneFileName) { ID = level.ID, Secrets = level.Secrets, Mode = level.Mode };
            }
            return currentLevel;
        }
    }

    public static LevelInfo GetLevelInfoByUniqueSHName(string name)
    {
        return Levels.Find(level => level.SceneFileName == name);
    }

    static List<LevelInfo> Load(string kind)
    {
        return XDocument.Parse(Resources.Load("LevelList").ToString()).Root.Elements(kind).Select((element, index) => new LevelInfo((string)element.Attribute("scene"))
        {
            ID = index,
            Secrets = (int?)element.Attribute("secrets") ?? 0,
            Mode = (EndlessControl.EndlessMode)Enum.Parse(typeof(EndlessControl.EndlessMode), (string)element.Attribute("mode") ?? "Infinite")
        }).ToList();
    }
}

/// <summary>
/// A level; the player's progress in it is read from SaveManager under "scene.name".
/// </summary>
public class LevelInfo
{
    public string SceneFileName;
    public int ID;
    public int Secrets;
    public EndlessControl.EndlessMode Mode;
    public EndlessLevelInfo endlessInfo;

    public LevelInfo(string sceneFileName)
    {
        SceneFileName = sceneFileName;
        endlessInfo = new EndlessLevelInfo(sceneFileName);
    }

    public int SecretsFound()
    {
        return Convert.ToInt32(SaveManager.Instance.GetValue(SceneFileName + ".secretsFound", 0));
    }
}

public class EndlessLevelInfo
{
    string sceneFileName;
    public EndlessKillInfo EndlessKillInfo;

    public EndlessLevelInfo(string sceneFileName)
    {
        this.sceneFileName = sceneFileName;
        EndlessKillInfo = new EndlessKillInfo(sceneFileName);
    }

    public bool isLocked
    {
        get { return !(bool)SaveManager.Instance.GetValue(sceneFileName + ".unlocked", false); }
    }
}

public class EndlessKillInfo
{
    string sceneFileName;

    public EndlessKillInfo(string sceneFileName)
    {
        this.sceneFileName = sceneFileName;
    }

    public float normalBest
    {
        get { return Convert.ToSingle(SaveManager.Instance.GetValue(sceneFileName + ".normalBest", 0)); }
    }
}

public class EndlessControl
{
    public enum EndlessMode
    {
        Infinite,
        TimedLimited
    }
}

public static class GameplayModifiers
{
    public static List<ChallengeInfo> AllChallenges = Load();

    static List<ChallengeInfo> Load()
    {
        List<ChallengeInfo> challenges = XDocument.Parse(Resources.Load("LevelList").ToString()).Root.Elements("challenge").Select(element => new ChallengeInfo
        {
            Name = (string)element.Attribute("name"),
            Levels = ((string)element.Attribute("levels")).Split(' ').ToList()
        }).ToList();
        LevelSetup.challengesPrepared = true;
        return challenges;
    }
}

/// <summary>
/// A challenge over its levels: one is done where "name.scene" is saved true, and its red time is
/// beaten where "name.scene.red" is.
/// </summary>
public class ChallengeInfo
{
    public string Name;
    public List<string> Levels;

    public void GetChallengeProgress(out int all, out int done)
    {
        all = Levels.Count;
        done = CountSaved("");
    }

    public void GetChallengeRedTimesProgress(out int all, out int done)
    {
        all = Levels.Count;
        done = CountSaved(".red");
    }

    int CountSaved(string suffix)
    {
        return Levels.Count(level => (bool)SaveManager.Instance.GetValue(Name + "." + level + suffix, false));
    }
}
