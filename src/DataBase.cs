/// <summary>
/// Base of the data stores that DBMgr creates.
/// </summary>
public class DataBase
{
    protected ControlMgr m_ControlMgr;

    public void F_SetControlMgr(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
    }

    public virtual void F_InitData()
    {
    }

    public virtual void F_ReSetData()
    {
    }

    protected virtual void CheckAllDataReal()
    {
    }

    public virtual void F_GetGameDataFromServer()
    {
    }
}
