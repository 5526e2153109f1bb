/// <summary>
/// Holds the one shared quality settings object that SHQuality changes.
/// </summary>
public class SHGame
{
    public static SHGame Instance = new SHGame();

    public SHQualitySettings QualityLevel = new SHQualitySettings();
}
