/*
 * Tracks player achievements from two sources and reports each one once. Behaviour-tree
 * achievements are loaded from Resources, ticked every few frames, and marked in
 * AchievementSerializer when their root succeeds. Class achievements are every Achievement
 * subclass, found by reflection and ticked against the weapon stat components on this object.
 * Awake must run before Start, because the reflected constructors read AchievementManager.Instance
 * and the weapon components that Start collects. Completed entries are moved out of the active
 * lists into companion lists so they are not checked again.
 */
using System.Linq;
using NodeCanvas.BehaviourTrees;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Reflection;
using System;
using UnityEngine.SceneManagement;

[System.Serializable]
public class AchievementManager: MonoBehaviour
{
    #region Trees
    const string achievementFolder = "Achievement";
    const string globalPath = achievementFolder + "/" + "AchievementBT";
    const string levelPath = achievementFolder + "/" + "LevelAchievementBT";
    public List<BehaviourTree> GlobalAchievementBT;
    public List<BehaviourTree> LevelAchievement;
    public BehaviourTree TemplateTree;
    public BehaviourTreeOwner BehavioreTreeOwner;
    /// <summary>
    /// Scratch list of finished trees, shared by Start and CheckAchivments; CheckAchivments clears
    /// it after each pass.
    /// </summary>
    List<BehaviourTree> completedAchievement;
    #endregion

    #region ClassAchievements

    public bool ClassAchievementInitialized;
    /// <summary>
    /// Static, so the reflected instances and their stored counter baselines outlive this component
    /// and are built only once per app domain.
    /// </summary>
    public static List<Achievement> GlobalAchievementC;
    /// <summary>
    /// Static holding list for completed class achievements; RemoveCompletedType only appends to it
    /// and FillClassAchievement empties it.
    /// </summary>
    static List<Achievement> completedCAchievement;

    #endregion

    #region Variables
    [HideInInspector]
    public LevelData LevelData;
	[HideInInspector]
	public GameAchievement GameAchievement;
	[HideInInspector]
	public WeaponAchievement WeaponAchievement;
	[HideInInspector]
	public KatanaAchievement KatanaAchievement;
	[HideInInspector]
	public PistolAchievement PistolAchievement;
	[HideInInspector]
	public ShotgunAchievement ShotgunAchievement;
	[HideInInspector]
	public RifleAchievement RifleAchievement;
	[HideInInspector]
	public MeleeAchievement MeleeAchievement;
	/// <summary>
	/// Number of frames between achievement checks; it must be at least 1, or the decrement in
	/// Update never lands on zero.
	/// </summary>
	public int UpdateRate = 5;
	int frameCount;
	static AchievementManager instance;
	#endregion

	#region Getters
	public static AchievementManager Instance
    {
        get
        {
            return instance;
        }
    }
	#endregion

	/// <summary>
	/// Sets the singleton first, so constructors run from Start can reach it through
	/// Achievement.GameStats.
	/// </summary>
	void Awake()
	{
		instance = this;
		AchievementSerializer.Instance.Initialize();

	}
    void Start()
    {		
		completedAchievement = new List<BehaviourTree>();
		LevelAchievement = new List<BehaviourTree>();

		GameAchievement = GetComponent<GameAchievement>();
        BehavioreTreeOwner = GetComponent<BehaviourTreeOwner>();
		LevelData = GetComponent<LevelData>();
		frameCount = UpdateRate;

        WeaponAchievement[] components = GetComponents<WeaponAchievement>();

        // Matches exact runtime types, so a subclass lands only in its own field and
        // WeaponAchievement holds only a component whose type is exactly WeaponAchievement.
        foreach (WeaponAchievement current in components)
            {
                if (current.GetType() == typeof(WeaponAchievement))
                {
                    WeaponAchievement = current;
                }
                else if (current.GetType() == typeof(KatanaAchievement))
                {
                    KatanaAchievement = current as KatanaAchievement;
                }
                else if (current.GetType() == typeof(PistolAchievement))
                {
                    PistolAchievement = current as PistolAchievement;
                }
                else if (current.GetType() == typeof(ShotgunAchievement))
                {
                    ShotgunAchievement = current as ShotgunAchievement;
                }
				else if (current.GetType() == typeof(RifleAchievement))
				{
					RifleAchievement = current as RifleAchievement;
				}
				else if (current.GetType() == typeof(MeleeAchievement))
				{
					MeleeAchievement = current as MeleeAchievement;
				}
			}
        


        // Throws if no component of exactly type WeaponAchievement was found.
        WeaponAchievement.Initialize();

		GlobalAchievementBT.Clear();
		GlobalAchievementBT.AddRange(Resources.LoadAll<BehaviourTree>(globalPath));

		// Runs only after the weapon fields above are set, because counting constructors read
		// their current totals as the starting baseline.
		if (GlobalAchievementC == null)
        {
			GetClassAchivements();
		}

        if (completedCAchievement == null)
        {
			completedCAchievement = new List<Achievement>();
		}


        // Class achievements are filtered against their platform state only when the platform
        // layer is ready; otherwise Update also skips ticking them.
        if(SystemAchievementManager.Instance.SystemReady())
        {
			RemoveCompletedType<Achievement>(GlobalAchievementC, completedCAchievement);
		}

		RemoveCompletedType<BehaviourTree>(GlobalAchievementBT, completedAchievement);

        BehaviourTree[] lvlAchivments = Resources.LoadAll<BehaviourTree>(levelPath);
        if (lvlAchivments == null)
            return;

        for (int i = 0;i < lvlAchivments.Length; i++)
        {
            BehaviourTree bt = lvlAchivments[i];
            // A level tree applies when its asset name contains the loaded level name; for example
            // "Dojo" selects "Dojo_Speedrun".
            if (bt.name.Contains(Application.loadedLevelName))
            {
                LevelAchievement.Add(bt);
            }
        }
		// Level trees are looked up under the key "<level>.<tree name>", which matches what
		// ReportAchivment saves.
		RemoveCompletedType<BehaviourTree>(LevelAchievement, completedAchievement, true);

    }

	/// <summary>
	/// Moves any class achievements that are now complete into the holding list.
	/// </summary>
	public void ReloadClassAchievements()
    {
		RemoveCompletedType<Achievement>(GlobalAchievementC, completedCAchievement);
	}

    /// <summary>
    /// Returns every held completed achievement to the active list so it is ticked again.
    /// </summary>
    public void FillClassAchievement()
    {
		GlobalAchievementC.AddRange(completedCAchievement);
		completedCAchievement.Clear();
	}

	/// <summary>
	/// Creates one instance of each class in any loaded assembly that derives from Achievement,
	/// using its parameterless constructor; a type without one makes CreateInstance throw.
	/// </summary>
	public void GetClassAchivements()
    {
		GlobalAchievementC = new List<Achievement>();

		Type achievementType = typeof(Achievement);
		Assembly[] asserblies = AppDomain.CurrentDomain.GetAssemblies();

		for (int i = 0; i < asserblies.Length; i++)
		{
			Type[] types = asserblies[i].GetTypes();
			for (int j = 0; j < types.Length; j++)
			{
				Type type = types[j];
				if (type.IsClass && type.IsSubclassOf(achievementType))
				{
					GlobalAchievementC.Add(Activator.CreateInstance(type) as Achievement);
				}
			}
		}

	}

	/// <summary>
	/// Completed items are appended to toRemoveList and then every entry of that list is removed
	/// from btList, including entries added by earlier calls. Removing after the scan keeps indexes
	/// stable during the loop.
	/// </summary>
	void RemoveCompletedType<T>(List<T> btList, List<T> toRemoveList, bool level = false)
    {
		// prefix the key with the level name in case its level 
		string levelcheck = string.Empty;

		if (level)
			levelcheck = Application.loadedLevelName + ".";
		
        for (int i = 0; i < btList.Count; i++)
        {
			// Trees are judged by the saved serializer key and class achievements by IsCompleted.
			if (typeof(T) == typeof(BehaviourTree) ? AchievementSerializer.Instance.CheckAchievement(levelcheck + (btList[i] as BehaviourTree).name) : (btList[i] as Achievement).IsCompleted())
			{
				toRemoveList.Add(btList[i]);
			}
		}


		for (int i = 0; i < toRemoveList.Count; i++)
		{
			btList.Remove(toRemoveList[i]);
		}

	}


	void Update()
	{
		// The counter is decremented before the test, so with UpdateRate 5 the checks run on
		// frames 5, 10, 15 and so on.
		if(--frameCount == 0)
		{
			SystemAchievementManager.Instance.Update();

			if (GlobalAchievementBT != null && GlobalAchievementBT.Count > 0)
			{
				CheckAchivments(GlobalAchievementBT, false);
			}
			if (LevelAchievement != null && LevelAchievement.Count > 0)
			{
				CheckAchivments(LevelAchievement, true);
			}
			if (SystemAchievementManager.Instance.SystemReady() && GlobalAchievementC != null && GlobalAchievementC.Count > 0)
			{
				CheckClassAchivments();
			}
			frameCount = UpdateRate;
		}

	}

	/// <summary>
	/// Runs the class checks on demand, except in the scene named "ConsoleFirst".
	/// </summary>
	public void UpdateClassAchievement()
	{
		if (GlobalAchievementC != null && GlobalAchievementC.Count > 0)
		{
			if(SceneManager.GetActiveScene().name != "ConsoleFirst")
				CheckClassAchivments();
		}
	}

	/// <summary>
	/// Ticks each tree against the owner's blackboard and reports those whose root reached Success.
	/// Finished trees are removed only after the loop, so indexes stay valid during the scan.
	/// </summary>
	void CheckAchivments(List<BehaviourTree> achivmentsList, bool level )
	{
		for(int i = 0; i < achivmentsList.Count; i++)
		{
			BehaviourTree bt = achivmentsList[i];
            if(bt == null)
            {
				continue;
            }
			bt.Tick(BehavioreTreeOwner, BehavioreTreeOwner.blackboard);
			if (bt.rootStatus == NodeCanvas.Status.Success)
			{
				ReportAchivment(bt,level);
				completedAchievement.Add(bt);
			}
		}
		for (int i = 0; i < completedAchievement.Count; i++)
		{
			achivmentsList.Remove(completedAchievement[i]);
		}
		completedAchievement.Clear();
    }

	/// <summary>
	/// Ticks only unfinished achievements, then moves the finished ones into the holding list.
	/// </summary>
	void CheckClassAchivments()
    {
		for (int i = 0; i < GlobalAchievementC.Count; i++)
		{
			Achievement ac = GlobalAchievementC[i];
			if(!ac.IsCompleted())
            {
				ac.Tick();
			}            
        }
		RemoveCompletedType<Achievement>(GlobalAchievementC,completedCAchievement);

	}

	/// <summary>
	/// Reads the first root node's comment as XML attributes, logs title, show and comment, and
	/// then saves the completion key. The key has a level prefix when level is true.
	/// </summary>
	private void ReportAchivment(BehaviourTree bt, bool level)
	{
		List<NodeCanvas.Framework.Node> nodes = bt.GetRootNodes();
		if (nodes.Count > 0)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// The comment is expected to hold attribute text such as title="…" show="…"
			// comment="…"; if any of those three is missing, the log line throws.
			xmlDoc.LoadXml("<Acheivement " + nodes[0].nodeComment + "/>");
			XmlNodeList achivmentNodelist = xmlDoc.GetElementsByTagName("Acheivement");
			if (achivmentNodelist.Count > 0)
			{
				Debug.Log("Title: " + achivmentNodelist[0].Attributes["title"].Value + " Show: " + achivmentNodelist[0].Attributes["show"].Value + " Comment: " + achivmentNodelist[0].Attributes["comment"].Value);

				// Splits on '|' or newline and needs at least four parts; "a|b|c|d" queues the
				// banner "b c d", and the first part is not shown.
				string[] desc = achivmentNodelist[0].Attributes["show"].Value.Split(new char[] { '|', '\n' });
				if (desc.Length > 3)
				{

					TextManager.AddUptitleToSHGUIQueue(desc[1] + " " + desc[2] + " " + desc[3]);

				}

			}
			if(level)
				AchievementSerializer.Instance.AchievementCompleted(Application.loadedLevelName + "." + bt.name);
			else
				AchievementSerializer.Instance.AchievementCompleted(bt.name);

		}
	}

	/// <summary>
	/// Reports directly to the platform entry with this key, without going through any Achievement
	/// instance.
	/// </summary>
	public void ReportPlatformAchievement(string key)
    {
		SystemAchievementManager.Instance[key].Report();
	}

}


/// <summary>
/// Base for reflected achievements, each bound to a platform entry by key. Subclasses override Tick
/// to watch game stats and call Report when progress happens.
/// </summary>
public class Achievement
{
	public string key;
	/// <summary>
	/// Cached in the constructor from the platform manager; it may be null, which IsCompleted
	/// treats as completed.
	/// </summary>
	public SystemAchievement systemAchivement;

	protected AchievementManager GameStats
	{
		get
		{
			return AchievementManager.Instance;
		}
	}

	public virtual void Tick()
    {

    }

	/// <summary>
	/// The Report overloads look the entry up again by key instead of using the cached field.
	/// </summary>
	protected virtual void Report()
	{
		SystemAchievementManager.Instance[key].Report();
	}
	protected virtual void Report(float newVal)
	{		
		SystemAchievementManager.Instance[key].Report(newVal);
	}
	protected virtual void Report(params string[] newVal)
	{
		SystemAchievementManager.Instance[key].Report(newVal);
	}

	public virtual bool IsCompleted()
	{
		// an achievement missing on the platform counts as completed
		if (systemAchivement != null)
		{
			return systemAchivement.isCompleted;
		}
		return systemAchivement == null;
	}

	public virtual void ResetAchievement()
	{
		SystemAchievementManager.Instance[key].ResetAchievement();
	}
	
	public virtual void FillAchievement()
    {

    }
	public virtual void CompleteAchievement()
	{
		SystemAchievementManager.Instance[key].CompleteAchievement();
	}
}

/// <summary>
/// Counts katana kills, both primary and thrown, and reports one step per new kill.
/// </summary>
public class AchievementKatanaKill : Achievement
{

	int prevValue;

	public AchievementKatanaKill()
	{
		key = "katana_kill_100";
		systemAchivement = SystemAchievementManager.Instance[key];
		// The baseline is the current total at construction, so kills made before the instance was
		// created are never reported.
		prevValue = CurrentValue();

	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (prevValue < CurrentValue())
		{
			// One Report per new kill; for example, a baseline of 3 and a current total of 5 give
			// two reports and a new baseline of 5.
			for (int i = 0; i < CurrentValue() - prevValue; i++)
			{
				Report();
			}
			prevValue = CurrentValue();
		}
	}

	int CurrentValue()
    {
		// Each counter is truncated to int separately before adding.
		return ((int)GameStats.KatanaAchievement.primaryKill + (int)GameStats.KatanaAchievement.throwKill);
	}

	/// <summary>
	/// Fills the platform entry to 100.
	/// </summary>
	public override void FillAchievement()
	{
		SystemAchievementManager.Instance[key].FillAchievement(100);
	}

}

/// <summary>
/// Same counting scheme as the katana kill, driven by the pistol's primary kills alone.
/// </summary>
public class AchievementPistolKill : Achievement
{
	int prevValue;
	public AchievementPistolKill()
	{
		key = "pistol_kill_100";
		systemAchivement = SystemAchievementManager.Instance[key];
		prevValue = (int)GameStats.PistolAchievement.primaryKill;
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (prevValue < (int)GameStats.PistolAchievement.primaryKill)
		{
			for (int i = 0; i < ((int)GameStats.PistolAchievement.primaryKill - prevValue); i++)
			{
				Report();
			}
			prevValue = (int)GameStats.PistolAchievement.primaryKill;
		}
	}

	public override void FillAchievement()
	{
		SystemAchievementManager.Instance[key].FillAchievement(100);
	}
}

/// <summary>
/// Reports on every tick while the current katana's throwKill is above 1, that is from two throw
/// kills, until the platform marks it completed.
/// </summary>
public class AchievementKatanaThrow : Achievement
{
	public AchievementKatanaThrow()
	{
		key = "throw_kill_2";
		systemAchivement = SystemAchievementManager.Instance[key];
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		// Reads the static CurrentWeapon instead of the GameStats component.
		if (KatanaAchievement.CurrentWeapon.throwKill > 1.0f)
		{
			Report();
		}
	}
}

/// <summary>
/// Counts headshot kills from the generic weapon stats, one report per new kill.
/// </summary>
public class AchievementHeadshots : Achievement
{
	int prevValue;
	public AchievementHeadshots()
	{
		key = "headshots_100";
		systemAchivement = SystemAchievementManager.Instance[key];
		prevValue = (int)GameStats.WeaponAchievement.headshotKill;
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (prevValue < (int)GameStats.WeaponAchievement.headshotKill)
		{
			for (int i = 0; i < ((int)GameStats.WeaponAchievement.headshotKill - prevValue); i++)
			{
				Report();
			}
			prevValue = (int)GameStats.WeaponAchievement.headshotKill;
		}
	}

	public override void FillAchievement()
	{
		SystemAchievementManager.Instance[key].FillAchievement(100);
	}
}

/// <summary>
/// Counts shotgun primary kills with the same baseline-and-delta scheme.
/// </summary>
public class AchievementShotgunKill : Achievement
{
	int prevValue;
	public AchievementShotgunKill()
	{
		key = "shotgun_kill_100";
		systemAchivement = SystemAchievementManager.Instance[key];
		prevValue = (int)GameStats.ShotgunAchievement.primaryKill;
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (prevValue < (int)GameStats.ShotgunAchievement.primaryKill)
		{
			for (int i = 0; i < ((int)GameStats.ShotgunAchievement.primaryKill - prevValue); i++)
			{
				Report();
			}
			prevValue = (int)GameStats.ShotgunAchievement.primaryKill;
		}
	}

	public override void FillAchievement()
	{
		SystemAchievementManager.Instance[key].FillAchievement(100);
	}
}

/// <summary>
/// Reports once a single shot has killed three or more, according to GetHighestShotKills.
/// </summary>
public class AchievementShotgunTripple : Achievement
{
	public AchievementShotgunTripple()
	{
		key = "shotgun_kill_3";
		systemAchivement = SystemAchievementManager.Instance[key];
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (GameStats.ShotgunAchievement.GetHighestShotKills() > 2)
		{
			Report();
		}
	}

}

/// <summary>
/// Reports while at least one bullet has been destroyed.
/// </summary>
public class AchievementBulletToBullet : Achievement
{
	public AchievementBulletToBullet()
	{
		key = "bullet_to_bullet";
		systemAchivement = SystemAchievementManager.Instance[key];
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (GameStats.WeaponAchievement.bulletDestroyed > 0)
		{
			Report();
		}
	}
	/// <summary>
	/// The stat is zeroed before the platform reset; otherwise the next tick would report again
	/// straight away.
	/// </summary>
	public override void ResetAchievement()
	{
		GameStats.WeaponAchievement.bulletDestroyed = 0;
		base.ResetAchievement();
	}
}

/// <summary>
/// Reports while the katana has cut at least one bullet.
/// </summary>
public class AchievementBulletCut : Achievement
{
	public AchievementBulletCut()
	{
		key = "katana_to_bullet";
		systemAchivement = SystemAchievementManager.Instance[key];
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (GameStats.KatanaAchievement.bulletCut > 0)
		{
			Report();
		}
	}
	/// <summary>
	/// Clears the cut counter for the same reason as the bullet-to-bullet reset.
	/// </summary>
	public override void ResetAchievement()
	{
		GameStats.KatanaAchievement.bulletCut = 0;
		base.ResetAchievement();
	}
}

/// <summary>
/// Counts rifle primary kills, one report per new kill since the last tick.
/// </summary>
public class AchievementRifleKill : Achievement
{
	int prevValue;
	public AchievementRifleKill()
	{
		key = "rifle_kill_100";
		systemAchivement = SystemAchievementManager.Instance[key];
		prevValue = (int)GameStats.RifleAchievement.primaryKill;
	}

	public override void Tick()
	{
		if (systemAchivement != null && systemAchivement.isCompleted)
			return;

		if (prevValue < (int)GameStats.RifleAchievement.primaryKill)
		{
			for (int i = 0; i < ((int)GameStats.RifleAchievement.primaryKill - prevValue); i++)
			{
				Report();
			}
			prevValue = (int)GameStats.RifleAchievement.primaryKill;
		}
	}

	public override void FillAchievement()
	{
		SystemAchievementManager.Instance[key].FillAchievement(100);
	}
}
