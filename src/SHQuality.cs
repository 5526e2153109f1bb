/// <summary>
/// The player's quality option and the game's quality level.
/// </summary>
public class SHQuality
{
    public enum SHQualityOption
    {
        Low,
        Medium,
        High,
        Best
    }

    public static SHQuality Instance = new SHQuality();

    /// <summary>
    /// Starts at Best until the option overload of ChangeQuality runs.
    /// </summary>
    SHQualityOption option = SHQualityOption.Best;

    public SHQualityOption GetQuality()
    {
        return option;
    }

    public void ChangeQuality(SHQualityOption newOption)
    {
        option = newOption;
    }

    /// <summary>
    /// This overload changes SHGame's shared quality level instead, leaving the option that
    /// GetQuality returns untouched.
    /// </summary>
    public void ChangeQuality(SHQualitySettings.QualityLevelID level)
    {
        SHGame.Instance.QualityLevel.ID = level;
    }
}
