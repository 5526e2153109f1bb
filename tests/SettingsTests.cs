/*
 * Checks Settings against fresh singletons. Fresh clears the private static instance by reflection
 * and replaces SHGame and SHQuality, so each test rebuilds Settings.Instance. The tests cover
 * saving to and loading from SaveManager, adopting the game's quality, and whether Clone, Compare
 * and RevertChanges handle every public field.
 */
using System.Reflection;
using LocalizationLanguageSelector;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static Settings Fresh()
    {
        Game.Reset();
        // Clearing the cached instance makes the next Settings.Instance build a new object.
        typeof(Settings).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        SHGame.Instance = new SHGame();
        SHQuality.Instance = new SHQuality();
        return Settings.Instance;
    }

    [Fact]
    public void SavedSettingsLoadBackOnAFreshStart()
    {
        Settings settings = Fresh();
        settings.Gamma = 1.5f;
        settings.Invert = true;
        settings.Vsync = true;
        settings.MasterVolume = 0.3f;
        settings.SFXVolume = 0.2f;
        settings.CurrentLanguage = AvailableLanguage.German;
        settings.LockPhysicsFramerate = true;
        settings.SaveSettigs();
        // The settings are saved as one JSON string under the settings key.
        Assert.Contains("\"Gamma\":1.5", (string)SaveManager.Instance.SaveData["settings"]);

        Game.Restart();
        settings.Gamma = 2f;
        // LoadSettings builds a new Instance from the save, so the unsaved Gamma of 2 on the old
        // object does not come back.
        settings.LoadSettings();
        Settings loaded = Settings.Instance;
        Assert.NotSame(settings, loaded);
        // AmbientVolume was never set and is expected to load as -1.
        Assert.Equal(new object[] { 1.5f, true, 0.3f, 0.2f, -1f, AvailableLanguage.German, true }, new object[] { loaded.Gamma, loaded.Invert, loaded.MasterVolume, loaded.SFXVolume, loaded.AmbientVolume, loaded.CurrentLanguage, loaded.LockPhysicsFramerate });
        // Loading also writes invertMouse to the save and applies Vsync as a vSyncCount of 1;
        // turning Vsync off and saving gives 0.
        Assert.True((bool)SaveManager.Instance.GetValue("invertMouse", false));
        Assert.Equal(1, QualitySettings.vSyncCount);

        loaded.Vsync = false;
        loaded.SaveSettigs();
        loaded.LoadSettings();
        Assert.Equal(0, QualitySettings.vSyncCount);
    }

    [Fact]
    public void LoadAdoptsTheGamesQualityUntilOneIsSaved()
    {
        Settings settings = Fresh();
        SHGame.Instance.QualityLevel.ID = SHQualitySettings.QualityLevelID.Medium;
        SHQuality.Instance.ChangeQuality(SHQuality.SHQualityOption.Low);
        settings.LoadSettings();
        // With nothing saved yet, loading adopts the game's Medium level and SHQuality's Low
        // option.
        Assert.Equal(SHQualitySettings.QualityLevelID.Medium, Settings.Instance.SavedQualitySettings);
        Assert.Equal(SHQuality.SHQualityOption.Low, Settings.Instance.QualitySettings);

        Settings.Instance.SavedQualitySettings = SHQualitySettings.QualityLevelID.Ultra;
        Settings.Instance.LoadSettings();
        // Once SavedQualitySettings is set, loading pushes Ultra to SHGame.
        Assert.Equal(SHQualitySettings.QualityLevelID.Ultra, SHGame.Instance.QualityLevel.ID);
    }

    [Fact]
    public void CloneRevertAndCompareCoverEveryField()
    {
        Settings settings = Fresh();
        settings.Vsync = true;
        Settings copy = null;
        settings.Clone(ref copy);
        Assert.NotSame(settings, copy);
        Assert.True(settings.Compare(copy));
        foreach (FieldInfo field in typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object before = field.GetValue(settings);
            // Each public field changes in turn: floats to 0.5, bools flipped, anything else set
            // to 1. Compare must notice every change, and RevertChanges must undo it, except for
            // TempLanguage, which is only compared. Restoring the old value keeps each field
            // checked on its own.
            field.SetValue(settings, before is float ? 0.5f : before is bool ? !(bool)before : (object)1);
            Assert.False(settings.Compare(copy), field.Name);
            if (field.Name != "TempLanguage")
            {
                settings.RevertChanges(copy);
                Assert.Equal(before, field.GetValue(settings));
            }
            field.SetValue(settings, before);
        }
        settings.QualitySettings = SHQuality.SHQualityOption.Medium;
        settings.Invert = true;
        settings.RevertChanges(copy);
        // Reverting also reapplies side effects: quality returns to Best, invertMouse is saved as
        // false, and vSyncCount is 1 from the Vsync cloned as true.
        Assert.Equal(SHQuality.SHQualityOption.Best, SHQuality.Instance.GetQuality());
        Assert.False((bool)SaveManager.Instance.GetValue("invertMouse", true));
        Assert.Equal(1, QualitySettings.vSyncCount);
    }
}
