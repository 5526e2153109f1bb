/*
 * Tests AchievementManager by running frames of PlayerLoop after Game.Reset and Game.Achievements,
 * then reading Game.Log, the per-key platform records, OriginSDK grants and AchievementSerializer.
 * Behaviour-tree achievements are loaded per name or per scene, succeed on an event, log and show
 * their text, are saved and leave their list, and are not loaded again after a restart. Class
 * achievements sit in the static GlobalAchievementC list, which the manager prunes by platform
 * state, refills on request and keeps across scene loads.
 */
using System.Linq;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Tasks.Conditions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AchievementManagerTests
{
    [Fact]
    public void TreeSucceedsOnItsEventIsShownSavedAndNotLoadedAfterRestart()
    {
        Game.Reset();
        AchievementManager manager = Game.Achievements();
        // Five frames give the manager time to load its trees; the only global tree left is named
        // after the event it waits for.
        PlayerLoop.Frames(5);
        Assert.Equal("FirstBlood", manager.GlobalAchievementBT.Single().name);
        manager.BehavioreTreeOwner.SendEvent("FirstBlood");
        // Four frames after the event nothing is logged yet, but six frames after it the title is,
        // so the success is handled between those two points.
        PlayerLoop.Frames(4);
        Assert.DoesNotContain("Title:", Game.Log.ToString());
        PlayerLoop.Frames(2);
        // The show text "ACHIEVEMENT|FIRST|BLOOD|UNLOCKED" has four pieces, and the text shown is
        // the last three, joined by spaces.
        Assert.Contains("Title: First Blood Show: ACHIEVEMENT|FIRST|BLOOD|UNLOCKED Comment: Kill the first enemy", Game.Log.ToString());
        Assert.Contains("Text shown: FIRST BLOOD UNLOCKED", Game.Log.ToString());
        Assert.Empty(manager.GlobalAchievementBT);
        Assert.True(AchievementSerializer.Instance.CheckAchievement("FirstBlood"));

        PlayerLoop.Quit();
        // Quit and Restart model a new session; the saved achievement keeps its tree from being
        // listed again.
        Game.Restart();
        manager = Game.Achievements();
        PlayerLoop.Frame();
        Assert.Empty(manager.GlobalAchievementBT);
    }

    [Fact]
    public void LevelTreeIsLoadedForItsSceneAndSavedUnderTheSceneKey()
    {
        Game.Reset("Level02");
        AchievementManager manager = Game.Achievements();
        PlayerLoop.Frame();
        // Level02 loads no level tree, while Level01 below loads one named Level01Secret.
        Assert.Empty(manager.LevelAchievement);

        Game.Reset("Level01");
        manager = Game.Achievements();
        PlayerLoop.Frames(5);
        Assert.Equal("Level01Secret", manager.LevelAchievement.Single().name);
        manager.BehavioreTreeOwner.SendEvent("SecretFound");
        PlayerLoop.Frames(5);
        // A level achievement is saved under the scene name plus a dot plus the tree name, never
        // under the bare tree name.
        Assert.True(AchievementSerializer.Instance.CheckAchievement("Level01.Level01Secret"));
        Assert.False(AchievementSerializer.Instance.CheckAchievement("Level01Secret"));

        PlayerLoop.Quit();
        Game.Restart();
        manager = Game.Achievements();
        PlayerLoop.Frame();
        Assert.Empty(manager.LevelAchievement);
    }

    [Fact]
    public void ShowTextOfFewerThanFourPiecesQueuesNothing()
    {
        Game.Reset();
        AchievementManager manager = Game.Achievements();
        PlayerLoop.Frame();
        BehaviourTree tree = new BehaviourTree { name = "Short" };
        // The node comment carries title, show and comment as quoted pairs; an inverted
        // DebugCondition succeeds on its first tick.
        tree.primeNode = new ConditionNode { nodeComment = "title=\"T\" show=\"a|b|c\" comment=\"C\"", condition = new DebugCondition { invert = true } };
        manager.GlobalAchievementBT.Add(tree);
        PlayerLoop.Frames(4);
        Assert.Contains("Title: T Show: a|b|c Comment: C", Game.Log.ToString());
        // Three show pieces log the title but queue no text, yet the tree is still saved under its
        // name.
        Assert.True(TextManager.THIS.IsQueueEmpty());
        Assert.True(AchievementSerializer.Instance.CheckAchievement("Short"));
    }

    [Fact]
    public void ClassAchievementsArePrunedOnlyWhenThePlatformIsReady()
    {
        Game.Reset();
        // With the platform not ready, XboxPresence stays listed and a new pistol kill is not
        // reported.
        Game.Achievements(platform: false);
        PlayerLoop.Frame();
        Assert.Contains(AchievementManager.GlobalAchievementC, a => a is XboxPresence);
        AchievementManager.Instance.PistolAchievement.primaryKill = 1;
        PlayerLoop.Frames(5);
        Assert.Equal(0, Game.Platform("pistol_kill_100").reportCount);

        Game.Reset();
        // Completing halloween on the platform first removes AchievementHalloween when the list is
        // pruned, leaving 26 entries with no Xbox entries.
        Game.Platform("halloween").CompleteAchievement();
        Game.Achievements();
        PlayerLoop.Frame();
        Assert.Equal(26, AchievementManager.GlobalAchievementC.Count);
        Assert.DoesNotContain(AchievementManager.GlobalAchievementC, a => a is XboxPresence || a is XboxLeaderbords || a is AchievementHalloween);
    }

    [Fact]
    public void CompletedClassAchievementsMoveAsideUntilFilledBack()
    {
        Game.Reset();
        AchievementManager manager = Game.Achievements();
        PlayerLoop.Frame();
        var list = AchievementManager.GlobalAchievementC;
        manager.WeaponAchievement.jumpKills = 1;
        PlayerLoop.Frames(4);
        Assert.DoesNotContain(list, a => a is AchievementJumpKill);
        // A completed rule leaves the list, and the jump kill is granted on Origin as "24".
        Assert.Equal(new[] { "24" }, OriginSDK.Instance.GrantedAchievements);

        manager.FillClassAchievement();
        Assert.Contains(list, a => a is AchievementJumpKill);
        manager.ReloadClassAchievements();
        Assert.DoesNotContain(list, a => a is AchievementJumpKill);

        SceneManager.LoadScene("Level01");
        Game.Achievements(platform: false);
        PlayerLoop.Frame();
        // A manager made after a scene load reuses the same list instance.
        Assert.Same(list, AchievementManager.GlobalAchievementC);
    }

    [Fact]
    public void UpdateClassAchievementTicksExceptInConsoleFirst()
    {
        Game.Reset("ConsoleFirst");
        AchievementManager manager = Game.Achievements();
        // Keeping the manager through the SHMenu load lets one instance be called in both scenes.
        Object.DontDestroyOnLoad(manager);
        PlayerLoop.Frame();
        manager.MeleeAchievement.primaryKill = 1;
        manager.UpdateClassAchievement();
        // In ConsoleFirst the update reports nothing; after SHMenu loads, the same counter is
        // reported once.
        Assert.Equal(0, Game.Platform("melee_kill_100").reportCount);
        SceneManager.LoadScene("SHMenu");
        manager.UpdateClassAchievement();
        Assert.Equal(1, Game.Platform("melee_kill_100").reportCount);
    }

    [Fact]
    public void ReportPlatformAchievementReportsThatKey()
    {
        Game.Reset();
        AchievementManager manager = Game.Achievements();
        PlayerLoop.Frame();
        manager.ReportPlatformAchievement("halloween");
        Assert.True(Game.Platform("halloween").isCompleted);
        // Reporting the halloween key completes it on the platform and grants Origin achievement
        // "23".
        Assert.Equal(new[] { "23" }, OriginSDK.Instance.GrantedAchievements);
    }
}
