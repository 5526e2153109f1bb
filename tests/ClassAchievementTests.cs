/*
 * Tests the class achievements in GlobalAchievementC: kill counters that report each new kill,
 * one-shot rules granted by manager state or saved flags, rules checked only after a scene load or
 * on the menu, and progress rules that report a share. Most tests call Play to reset the game,
 * start the manager in a scene and keep it across loads, then set counters on the manager or
 * values in SaveManager and run Check before reading the platform records. The manager field is
 * static and replaced by each Play or Game.Achievements call, so every test reads the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ClassAchievementTests
{
    static AchievementManager manager;

    // The achievement scene kept across scene loads, started.
    static void Play(string scene = "SHMenu")
    {
        Game.Reset(scene);
        manager = Game.Achievements();
        UnityEngine.Object.DontDestroyOnLoad(manager);
        PlayerLoop.Frame();
    }

    // Runs frames until the manager's next check has run.
    static void Check()
    {
        PlayerLoop.Frames(5);
    }

    static void Save(string key, object value)
    {
        SaveManager.Instance.SetValue(key, value);
    }

    /// <summary>
    /// Single throws unless exactly one rule of that type is listed, so a completed rule must be
    /// filled back before it can be fetched.
    /// </summary>
    static T Rule<T>()
    {
        return AchievementManager.GlobalAchievementC.OfType<T>().Single();
    }

    static bool Granted(string key)
    {
        // Reads whether the platform marked the key complete, not whether any counter reached its
        // goal.
        return Game.Platform(key).isCompleted;
    }

    [Fact]
    public void KillCountersReportEachNewKillAfterUpdateRateFrames()
    {
        var counters = new Dictionary<string, Action<float>>
        {
            { "katana_kill_100", n => { manager.KatanaAchievement.primaryKill += n - 1; manager.KatanaAchievement.throwKill += 1; } },
            { "pistol_kill_100", n => manager.PistolAchievement.primaryKill += n },
            { "shotgun_kill_100", n => manager.ShotgunAchievement.primaryKill += n },
            { "rifle_kill_100", n => manager.RifleAchievement.primaryKill += n },
            { "melee_kill_100", n => manager.MeleeAchievement.primaryKill += n },
            { "headshots_100", n => manager.WeaponAchievement.headshotKill += n },
            { "endlless_kill_1001", n => manager.WeaponAchievement.endlessKills += n },
        };
        foreach (var counter in counters)
        {
            Play();
            // Three new kills give three reports, one per kill rather than one for the total, and
            // nothing more on the next check.
            counter.Value(3);
            PlayerLoop.Frames(3);
            Assert.Equal(0, Game.Platform(counter.Key).reportCount);
            PlayerLoop.Frame();
            Assert.Equal(3, Game.Platform(counter.Key).reportCount);
            Check();
            Assert.Equal(3, Game.Platform(counter.Key).reportCount);
        }
    }

    [Fact]
    public void KillsCountedBeforeStartAreNotReportedAndFillReportsAll()
    {
        Game.Reset();
        // The saved counters are stored as long and double; the katana one is loaded as a count of
        // 5.
        Save("KatanaAchievement.primaryKill", 5L);
        Save("WeaponAchievement.endlessKills", 7.0);
        manager = Game.Achievements();
        PlayerLoop.Frame();
        Assert.Equal(5, manager.KatanaAchievement.primaryKill);
        manager.KatanaAchievement.primaryKill++;
        Check();
        // Only the kill made after start is reported; the five loaded kills and the seven loaded
        // endless kills are not.
        Assert.Equal(1, Game.Platform("katana_kill_100").reportCount);
        Assert.Equal(0, Game.Platform("endlless_kill_1001").reportCount);
        Rule<AchievementRifleKill>().FillAchievement();
        Rule<AchievementEndlessKill>().FillAchievement();
        // FillAchievement reports up to each goal: 100 reports for rifle kills and 2000 for
        // endless kills.
        Assert.Equal(100, Game.Platform("rifle_kill_100").reportCount);
        Assert.Equal(2000, Game.Platform("endlless_kill_1001").reportCount);
    }

    [Fact]
    public void OneShotRulesGrantWhenTheirStateIsSet()
    {
        var rules = new Dictionary<string, Action>
        {
            { "jump_kill", () => manager.WeaponAchievement.jumpKills = 1 },
            { "bullet_to_bullet", () => manager.WeaponAchievement.bulletDestroyed = 1 },
            { "katana_to_bullet", () => manager.KatanaAchievement.bulletCut = 1 },
            { "throw_kill_2", () => { WeaponAchievement.CurrentWeapon = manager.KatanaAchievement; manager.KatanaAchievement.throwKill = 2; } },
            { "shotgun_kill_3", () => manager.ShotgunAchievement.shotKills.AddRange(new[] { 1, 3 }) },
            { "rifle_kill_3", () => manager.RifleAchievement.shotKills.Add(3) },
            { "halloween", () => Save("halloween", true) },
            { "replay_uploaded", () => Save("repleyUploaded", true) },
            { "get_back_to_system", () => Save("displayBetaEnding", true) },
            { "hacking_read", () => Save("allHackingRead", true) },
        };
        foreach (var rule in rules)
        {
            Play();
            Check();
            Assert.False(Granted(rule.Key));
            rule.Value();
            Check();
            Assert.True(Granted(rule.Key), rule.Key);
        }
    }

    [Fact]
    public void OneShotRulesHoldBelowTheirThresholds()
    {
        Play();
        // One throw kill and a shot of two kills stay below the goals of two throws and three
        // kills in one shot.
        manager.KatanaAchievement.throwKill = 1;
        WeaponAchievement.CurrentWeapon = manager.KatanaAchievement;
        manager.ShotgunAchievement.shotKills.Add(2);
        manager.RifleAchievement.shotKills.Add(2);
        Check();
        Assert.False(Granted("throw_kill_2") || Granted("shotgun_kill_3") || Granted("rifle_kill_3"));
    }

    [Fact]
    public void ResetClearsTheRuleStateFirst()
    {
        Play();
        manager.WeaponAchievement.jumpKills = 2;
        manager.WeaponAchievement.bulletDestroyed = 1;
        manager.KatanaAchievement.bulletCut = 1;
        Save("allHackingRead", true);
        Save("hallOfFame", true);
        Save("subway", true);
        Check();
        // Filling brings completed rules back into the list so the Where below can reach them.
        manager.FillClassAchievement();
        string[] keys = { "jump_kill", "bullet_to_bullet", "katana_to_bullet", "hacking_read", "hall_of_fame", "subway" };
        foreach (Achievement achievement in AchievementManager.GlobalAchievementC.Where(a => keys.Contains(a.key)))
            achievement.ResetAchievement();
        Assert.Equal(0, manager.WeaponAchievement.jumpKills + manager.WeaponAchievement.bulletDestroyed + manager.KatanaAchievement.bulletCut);
        // Passing true as the default means a missing key would fail, so each flag must be stored
        // as false.
        Assert.False((bool)SaveManager.Instance.GetValue("allHackingRead", true) || (bool)SaveManager.Instance.GetValue("hallOfFame", true) || (bool)SaveManager.Instance.GetValue("subway", true));
        Assert.False(Granted("jump_kill") || Granted("subway"));
        Rule<AchievementHackingRead>().CompleteAchievement();
        // CompleteAchievement sets the saved flag again as well as granting the key.
        Assert.True((bool)SaveManager.Instance.GetValue("allHackingRead", false) && Granted("hacking_read"));
    }

    [Fact]
    public void HackingReadChecksOnlyOnTheMenuOrWithNoLevel()
    {
        Play("Level01");
        Save("allHackingRead", true);
        Check();
        // On Level01 the saved flag is not checked; in NoLevel a direct Tick grants it.
        Assert.False(Granted("hacking_read"));
        SceneManager.LoadScene("NoLevel");
        Rule<AchievementHackingRead>().Tick();
        Assert.True(Granted("hacking_read"));
    }

    [Fact]
    public void LevelChangeRulesCheckAgainOnlyAfterAnotherSceneLoads()
    {
        Play("Level01");
        Check();
        Save("hallOfFame", true);
        Save("subway", true);
        Save("highestfinishedLevel", "Level06");
        Check();
        // These rules do not check again in the scene where the flags were saved; the next scene
        // load makes them grant.
        Assert.False(Granted("hall_of_fame") || Granted("subway"));
        Assert.Equal(0, Game.Platform("game_completed").reportedValue);
        SceneManager.LoadScene("Level02");
        Check();
        Assert.True(Granted("hall_of_fame") && Granted("subway"));
        // A highest finished level of Level06 reports 50; SHEnding reports 100, but only after
        // another scene load.
        Assert.Equal(50, Game.Platform("game_completed").reportedValue);
        Save("highestfinishedLevel", "SHEnding");
        Check();
        Assert.Equal(50, Game.Platform("game_completed").reportedValue);
        SceneManager.LoadScene("Level03");
        Check();
        Assert.Equal(100, Game.Platform("game_completed").reportedValue);
    }

    [Fact]
    public void AllEndlessAndAllSecretsNeedEveryLevel()
    {
        Play("Level01");
        Save("Endless01.unlocked", true);
        foreach (LevelInfo level in LevelSetup.Levels.Where(l => l.SceneFileName != "Level01"))
            Save(level.SceneFileName + ".secretsFound", level.Secrets);
        Check();
        Assert.False(Granted("all_endlless") || Granted("secrets_found"));
        Save("Endless02.unlocked", true);
        Save("Level01.secretsFound", 1L);
        SceneManager.LoadScene("Level02");
        // Unlocking Endless02 as well, plus one Level01 secret, grants both once another scene
        // loads.
        Check();
        Assert.True(Granted("all_endlless") && Granted("secrets_found"));
    }

    [Fact]
    public void ProgressRulesReportTheirShare()
    {
        Game.Reset();
        GameplayModifiers.AllChallenges = new List<ChallengeInfo>
        {
            new ChallengeInfo { Name = "SPEEDRUN", Levels = new List<string> { "Level01", "Level02" } },
            new ChallengeInfo { Name = "SPEEDRUNrt", Levels = new List<string> { "Level01" } },
        };
        Save("SPEEDRUN.Level01", true);
        Save("SPEEDRUNrt.Level01", true);
        Save("SPEEDRUN.Level02.red", true);
        Save("Endless01.normalBest", 40L);
        Save("Endless02.normalBest", 90L);
        manager = Game.Achievements();
        Check();
        // SPEEDRUN has one of its two levels done and SPEEDRUNrt its only level, and challenges
        // reports 75, the mean of 50% and 100%; red keys do not count there.
        Assert.Equal(75, Game.Platform("challenges").reportedValue);
        // red_gt reports a fraction, not a percent: one of SPEEDRUN's two levels has a red time,
        // giving 0.5.
        Assert.Equal(0.5f, Game.Platform("red_gt").reportedValue);
        Assert.Equal(0, Game.Platform("red_rt").reportedValue);
        // Of the Endless bests 40 and 90, time_attack reports 40; game_completed stays 0 with no
        // finished level saved.
        Assert.Equal(40, Game.Platform("time_attack").reportedValue);
        Assert.Equal(0, Game.Platform("game_completed").reportedValue);
    }

    [Fact]
    public void RedTimesReportNothingWithoutLevelsOrPreparedChallenges()
    {
        Game.Reset();
        GameplayModifiers.AllChallenges = new List<ChallengeInfo> { new ChallengeInfo { Name = "SPEEDRUN", Levels = new List<string>() } };
        Game.Achievements();
        Check();
        // A challenge with no levels reports 0 rather than a share.
        Assert.Equal(0, Game.Platform("red_gt").reportedValue);

        Play();
        // With challenges not prepared, neither red_gt nor challenges reports anything, even with
        // completions saved.
        LevelSetup.challengesPrepared = false;
        Save("SPEEDRUN.Level01.red", true);
        Save("SPEEDRUN.Level01", true);
        Check();
        Assert.Equal(0, Game.Platform("red_gt").reportedValue + Game.Platform("challenges").reportedValue);
    }

    [Fact]
    public void AllAppsChecksOnTheMenuOncePerLevelChange()
    {
        Play();
        Check();
        foreach (string app in new[] { "MailApp", "ReplaysApp", "HackingApp" })
            Save(app + "unlocked", true);
        Check();
        // The apps are not checked again on the same visit, nor on a level; returning to SHMenu
        // after a level grants all_apps.
        Assert.False(Granted("all_apps"));
        SceneManager.LoadScene("Level01");
        Check();
        Assert.False(Granted("all_apps"));
        SceneManager.LoadScene("SHMenu");
        Check();
        Assert.True(Granted("all_apps"));
    }
}
