/// <summary>
/// A quality level holder, starting at High; Undefined is value zero.
/// </summary>
public class SHQualitySettings
{
    public enum QualityLevelID
    {
        Undefined,
        Low,
        Medium,
        High,
        Ultra
    }

    public QualityLevelID ID = QualityLevelID.High;
}
