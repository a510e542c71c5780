/// <summary>
/// The jackpot bar of a machine.
/// </summary>
public class JackPotData
{
    public int JackPotGo;
    public int JackPotAll;
    public float JackPotValue;
}
