/// <summary>
/// Reports overall challenge progress as a percentage, averaged over all challenges. It is
/// recomputed once per level change, and only after LevelSetup marks the challenges as prepared.
/// </summary>
public class AchievementChallenges : Achievement
{
    public AchievementChallenges()
    {
        key = "challenges";
        systemAchivement = SystemAchievementManager.Instance[key];
    }

    private LevelInfo CurrentLevel;
    private float progress;

    /// <summary>
    /// Averages each challenge's done/all ratio and also stores it in the progress field that Tick
    /// reports. For example, challenges at 1/2 and 3/3 give (0.5 + 1) / 2 = 0.75.
    /// </summary>
    public float GetChallengesProgress()
    {
        progress = 0;
        int done;
        int all = 0;
        for (int i = 0; i < GameplayModifiers.AllChallenges.Count; i++)
        {
            ChallengeInfo info = GameplayModifiers.AllChallenges[i];
            info.GetChallengeProgress(out all, out done);
            progress += ((float)done / (float)all);
        }
        // With no challenges, the division by the count is skipped and the result is 0.
        if (GameplayModifiers.AllChallenges.Count > 0)
        {
            progress /= GameplayModifiers.AllChallenges.Count;
        }
        else
        {
            progress = 0;
        }
        return progress;
    }

    public override void Tick()
    {
        if (!LevelSetup.challengesPrepared) return; // fixes achievements firing while they are not loaded
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;
        GetChallengesProgress();
        // Scales the 0..1 average to a percentage, so 0.75 is reported as 75.
        Report(progress * 100f);
    }
}
