/// <summary>
/// Reports red-time progress for the challenge named exactly SPEEDRUN. It runs once per level
/// change, after LevelSetup marks the challenges as prepared.
/// </summary>
public class AchievementStandardRED : Achievement
{
    ChallengeInfo challengeInfo;

    public AchievementStandardRED()
    {
        key = "red_gt";
        systemAchivement = SystemAchievementManager.Instance[key];

        GetChallenge();
    }

    /// <summary>
    /// The match is exact, so a challenge named SPEEDRUNrt is not picked. With no match, the field
    /// stays null and Tick stops after recording the level.
    /// </summary>
    public void GetChallenge()
    {
        foreach (ChallengeInfo info in GameplayModifiers.AllChallenges)
        {
            if (info.Name == "SPEEDRUN")
            {
                challengeInfo = info;
                return;
            }
        }
    }

    private LevelInfo CurrentLevel;
    public override void Tick()
    {
        if (!LevelSetup.challengesPrepared) return; // fixes achievements firing while they are not loaded
        if (systemAchivement != null && systemAchivement.isCompleted) return;

        if (CurrentLevel == LevelSetup.CurrentLevelInfo) return;

        CurrentLevel = LevelSetup.CurrentLevelInfo;

        if (challengeInfo == null) return;

        int all, done;
        challengeInfo.GetChallengeRedTimesProgress(out all, out done);

        // Skipped when the challenge has no red times. Otherwise the ratio is passed as a 0..1
        // fraction, so 6 of 8 gives 0.75.
        if(all != 0)
        {
            float progress = (float)done / (float)all;
            Report(progress);
        }
    }
}
