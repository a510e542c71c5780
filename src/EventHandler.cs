/// <summary>
/// Receives the game events sent through EventMgr.
/// </summary>
public interface EventHandler
{
    void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2);
}
