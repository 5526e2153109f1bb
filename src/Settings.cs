/*
 * Holds the user's options as a lazily created singleton and stores them as JSON under the
 * "settings" key of SaveManager. LoadSettings replaces the singleton with the stored copy and then
 * applies the quality level, mouse inversion and vsync. SaveSettigs writes the singleton back.
 * Clone, RevertChanges and Compare work against a snapshot so edits can be detected and undone.
 * Every instance method reads and writes the static instance field, not this, so calling them on a
 * snapshot object still acts on the singleton.
 */
using Assets.Scripts;
using LocalizationLanguageSelector;
using Newtonsoft.Json;
using UnityEngine;

public class Settings
{
    public static bool GoToSettings;

    public float Gamma = 1f;
    public bool AAEffect = true;
    public bool ChromaticAberrationEffect = true;
    public bool Vsync;
    public SHQuality.SHQualityOption QualitySettings = SHQuality.SHQualityOption.Best;
    /// <summary>
    /// Undefined means no quality level has been stored yet; LoadSettings then fills it from the
    /// game's current level.
    /// </summary>
    public SHQualitySettings.QualityLevelID SavedQualitySettings = SHQualitySettings.QualityLevelID.Undefined;
    public AvailableLanguage CurrentLanguage;
    public AvailableLanguage TempLanguage;
    public float Sensitivity = 1f;
    public bool Invert;
    /// <summary>
    /// The three volumes start at -1 rather than at a level.
    /// </summary>
    public float MasterVolume = -1f;
    public float AmbientVolume = -1f;
    public float SFXVolume = -1f;
    public bool LockPhysicsFramerate = false;

    static Settings instance = null;
    public static Settings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Settings();
            }

            return instance;
        }
    }

    public void SaveSettigs()
    {
        // Serializes the singleton, not necessarily the object this was called on.
        string userSettings = JsonConvert.SerializeObject(instance);
        SaveManager.Instance.SaveData["settings"] = userSettings;
        SaveManager.Instance.Save();
    }

    public void LoadSettings()
    {
        object oSettings = SaveManager.Instance.GetValue("settings", null);
        if (oSettings != null)
        {
            string settings = oSettings as string;
            // The singleton object itself is replaced, so references taken from Instance before
            // loading keep the old values.
            instance = JsonConvert.DeserializeObject<Settings>(settings);
        }

        // On first run, or when stored data has no level, the running level and quality option are
        // adopted; otherwise the stored level is pushed to the quality system.
        if (instance.SavedQualitySettings == SHQualitySettings.QualityLevelID.Undefined)
        {
            instance.SavedQualitySettings = SHGame.Instance.QualityLevel.ID;
            instance.QualitySettings = SHQuality.Instance.GetQuality();
        }
        else
        {
            SHQuality.Instance.ChangeQuality(instance.SavedQualitySettings);
        }

        SaveManager.Instance.SetValue("invertMouse", instance.Invert);

        // A vSyncCount of 1 waits for every screen refresh; 0 turns syncing off.
        UnityEngine.QualitySettings.vSyncCount = Instance.Vsync ? 1 : 0;
    }

    public void Clone(ref Settings copy)
    {
        // ref is needed because a new object is created and assigned to the caller's variable.
        copy = new Settings();

        copy.Gamma = instance.Gamma;
        copy.AAEffect = instance.AAEffect;
        copy.ChromaticAberrationEffect = instance.ChromaticAberrationEffect;
        copy.QualitySettings = instance.QualitySettings;
        copy.SavedQualitySettings = instance.SavedQualitySettings;
        copy.CurrentLanguage = instance.CurrentLanguage;
        copy.TempLanguage = instance.TempLanguage;
        copy.Sensitivity = instance.Sensitivity;
        copy.Invert = instance.Invert;
        copy.Vsync = instance.Vsync;
        copy.AmbientVolume = instance.AmbientVolume;
        copy.MasterVolume = instance.MasterVolume;
        copy.SFXVolume = instance.SFXVolume;
        copy.LockPhysicsFramerate = instance.LockPhysicsFramerate;
    }

    public void RevertChanges(Settings copy)
    {
        // Restores every copied field except TempLanguage, then re-applies vsync, quality and
        // mouse inversion.
        instance.Gamma = copy.Gamma;
        instance.AAEffect = copy.AAEffect;
        instance.ChromaticAberrationEffect = copy.ChromaticAberrationEffect;
        instance.QualitySettings = copy.QualitySettings;
        instance.SavedQualitySettings = copy.SavedQualitySettings;
        instance.CurrentLanguage = copy.CurrentLanguage;
        instance.Sensitivity = copy.Sensitivity;
        instance.Invert = copy.Invert;
        instance.Vsync = copy.Vsync;
        instance.AmbientVolume = copy.AmbientVolume;
        instance.MasterVolume = copy.MasterVolume;
        instance.SFXVolume = copy.SFXVolume;
        instance.LockPhysicsFramerate = copy.LockPhysicsFramerate;

        UnityEngine.QualitySettings.vSyncCount = instance.Vsync ? 1 : 0;
        SHQuality.Instance.ChangeQuality(instance.QualitySettings);
        // Quality is changed twice, first by option and then by saved level, so the saved level is
        // the last one applied.
        SHQuality.Instance.ChangeQuality(instance.SavedQualitySettings);

        SaveManager.Instance.SetValue("invertMouse", instance.Invert);
    }

    public bool Compare(Settings copy)
    {
        // True only if every listed field, TempLanguage included, is equal; the float fields are
        // compared exactly.
        if (copy.Gamma != instance.Gamma)
            return false;
        if (copy.AAEffect != instance.AAEffect)
            return false;
        if (copy.ChromaticAberrationEffect != instance.ChromaticAberrationEffect)
            return false;
        if (copy.QualitySettings != instance.QualitySettings)
            return false;
        if (copy.SavedQualitySettings != instance.SavedQualitySettings)
            return false;
        if (copy.CurrentLanguage != instance.CurrentLanguage)
            return false;
        if (copy.TempLanguage != instance.TempLanguage)
            return false;
        if (copy.Sensitivity != instance.Sensitivity)
            return false;
        if (copy.Invert != instance.Invert)
            return false;
        if (copy.Vsync != instance.Vsync)
            return false;
        if (copy.AmbientVolume != instance.AmbientVolume)
            return false;
        if (copy.MasterVolume != instance.MasterVolume)
            return false;
        if (copy.SFXVolume != instance.SFXVolume)
            return false;
        if (copy.LockPhysicsFramerate != instance.LockPhysicsFramerate)
            return false;
        return true;
    }

}
