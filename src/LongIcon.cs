/// <summary>
/// An icon that spans several cells of a reel.
/// </summary>
public class LongIcon
{
    public string[] show;
}
