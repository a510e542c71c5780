/// <summary>
/// The dragons bar of a machine.
/// </summary>
public class DragonsData
{
    public int DragonsIndex;
    public int DragonsAll;
    public int DragonsGo;
    public float DragonsBet;
}
