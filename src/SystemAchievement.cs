/// <summary>
/// A platform achievement as the game sees it. It keeps what was reported: the number of plain
/// reports, the last value and the last strings.
/// </summary>
public abstract class SystemAchievement
{
    public string key;
    public bool isCompleted;
    public bool stateChanged;
    public int reportCount;
    public float reportedValue;
    public string[] reportedStrings;

    public SystemAchievement(string key)
    {
        this.key = key;
    }

    public virtual void Report()
    {
        reportCount++;
    }

    public virtual void Report(float newVal)
    {
        reportedValue = newVal;
    }

    public virtual void Report(params string[] newVal)
    {
        reportedStrings = newVal;
    }

    public abstract void CheckIfCompleted();

    public void ResetAchievement()
    {
        isCompleted = false;
        stateChanged = false;
        reportCount = 0;
        reportedValue = 0;
        reportedStrings = null;
    }

    public void FillAchievement(int count)
    {
        reportCount = count;
    }

    public void CompleteAchievement()
    {
        isCompleted = true;
    }
}
