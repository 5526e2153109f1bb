/// <summary>
/// An enum with a single value, headshot, numbered zero.
/// </summary>
public enum CommentedAction
{
    headshot
}
