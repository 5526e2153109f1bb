/// <summary>
/// Reports the all-apps achievement once every app listed in the FolderStructure XML resource has
/// its unlock flag set in the save data. The constructor parses that resource once into a list of
/// app class names. Tick then reads the flags only on the SHMenu scene, and only when the current
/// level differs from the one seen on the previous check.
/// </summary>
public class AchievementAPPS : Achievement
{
    System.Collections.Generic.List<string> AppsName;

    public AchievementAPPS()
    {
        key = "all_apps";
        systemAchivement = SystemAchievementManager.Instance[key];
        AppsName = new System.Collections.Generic.List<string>();

        GetAppData();
    }

    /// <summary>
    /// Called with no element, this loads and parses the resource and starts at its root. Each
    /// child not named "item" is searched recursively, and each child with type "app" adds its
    /// appclass value to the list.
    /// </summary>
    void GetAppData(System.Xml.Linq.XElement element = null)
    {
        if (element == null)
        {
            string fileStructureRaw = UnityEngine.Resources.Load("FolderStructure").ToString();
            System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Parse(fileStructureRaw);
            element = doc.Root;
        }

        foreach (System.Xml.Linq.XElement el in element.Elements())
        {
            if (el.Name.ToString() != "item") GetAppData(el);
            if (el.Attribute("type") == null) continue;

            string itemType = el.Attribute("type").Value;

            if (itemType == "app")
            {
                AppsName.Add(el.Attribute("appclass").Value);
            }
        }

    }

    public override void Tick()
    {
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (LevelSetup.CurrentLevelInfo.SceneFileName != "SHMenu") return;
        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;

        for (int i = 0; i < AppsName.Count; i++)
        {
            string name = AppsName[i];
            // A single app without its flag ends this check until the next menu visit; with an
            // empty list, Report runs on the first check.
            if ((bool)SaveManager.Instance.GetValue(name + "unlocked", false) == false) return;
        }

        Report();
    }

    public LevelInfo CurrentLevel { get; set; }

    public override void ResetAchievement()
    {
        // Clearing the unlock flags keeps the next menu visit from reporting it again.
        for (int i = 0; i < AppsName.Count; i++) SaveManager.Instance.SetValue(AppsName[i] + "unlocked", false);
        base.ResetAchievement();
    }
}
