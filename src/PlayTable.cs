/// <summary>
/// The images of a machine's play table.
/// </summary>
public class PlayTable
{
    public string BackGround;
    public string BG;
    public string End;
    public string Left;
    public string Right;
}
