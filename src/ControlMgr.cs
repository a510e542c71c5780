using UnityEngine;

/// <summary>
/// Holds the game's managers; created once through Singleton&lt;ControlMgr&gt; (see ViewBase.safeUseDB).
/// </summary>
public class ControlMgr : MonoBehaviour
{
    /// <summary>
    /// The instance, set as soon as it is being built, so that views made meanwhile can take it.
    /// </summary>
    public static ControlMgr V_Instance;

    public DBMgr m_DBMgr;
    public EventMgr m_EventMgr;
    public AlertMgr m_AlertMgr;
    public SoundMgr m_SoundMgr;
    public PhoneHelper m_PhoneHelper;
    public FaceBookHelper m_FbHelper;
    public WebHelper m_WebHelper;
    public ResHelper m_ResHelper;
    public AtlasMgr m_AtlasMgr;

    void Awake()
    {
        V_Instance = this;
        m_EventMgr = new EventMgr();
        m_AlertMgr = new AlertMgr(this);
        m_SoundMgr = new SoundMgr();
        m_PhoneHelper = new PhoneHelper(this);
        m_FbHelper = new FaceBookHelper(this);
        m_WebHelper = new WebHelper(this);
        m_ResHelper = new ResHelper(this);
        m_AtlasMgr = new AtlasMgr();
        m_DBMgr = new DBMgr(this);
        m_DBMgr.F_InitAllData();
    }
}
