using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Creates and holds the game's data stores, and the SDK control.
/// </summary>
public class DBMgr
{
    public SlotsMachineDB m_slotsDB;
    public LvDB m_LvDB;
    public SettingDB m_SettingDB;
    public RaceDB m_RaceDB;
    public BagDB m_BagDB;
    public ShopDB m_ShopDB;
    public MissionDB m_MissionDB;
    public FriendGiftDB m_FriendGiftDB;
    public VipDB m_VipDB;
    public RewardConfig m_RewardConfig;
    public RuleConfig m_RuleConfig;
    public SDKCtrl m_SDKCtrl;
    public int V_ScreenW;
    public int V_ScreenH;

    private ControlMgr m_ControlMgr;
    private List<DataBase> m_AllDB = new List<DataBase>();
    private Dictionary<int, string> m_Strings;

    public DBMgr(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
        V_ScreenW = Screen.width;
        V_ScreenH = Screen.height;
        m_slotsDB = Add(new SlotsMachineDB());
        m_LvDB = Add(new LvDB());
        m_SettingDB = Add(new SettingDB());
        m_RaceDB = Add(new RaceDB());
        m_BagDB = Add(new BagDB());
        m_ShopDB = Add(new ShopDB());
        m_MissionDB = Add(new MissionDB());
        m_FriendGiftDB = Add(new FriendGiftDB());
        m_VipDB = Add(new VipDB());
        m_RewardConfig = Add(new RewardConfig());
        m_RuleConfig = Add(new RuleConfig());
        m_SDKCtrl = Add(new SDKCtrl());
    }

    private T Add<T>(T db) where T : DataBase
    {
        db.F_SetControlMgr(m_ControlMgr);
        m_AllDB.Add(db);
        return db;
    }

    /// <summary>
    /// Called once by ControlMgr after every manager exists.
    /// </summary>
    public void F_InitAllData()
    {
        foreach (DataBase db in m_AllDB)
        {
            db.F_InitData();
        }
        foreach (DataBase db in m_AllDB)
        {
            db.F_GetGameDataFromServer();
        }
    }

    /// <summary>
    /// Reads the string table in Resources "StringTable": one "id TAB text" a line.
    /// </summary>
    public string F_GetStrById(int id)
    {
        if (m_Strings == null)
        {
            m_Strings = new Dictionary<int, string>();
            TextAsset table = Resources.Load("StringTable") as TextAsset;
            foreach (string line in table.text.Split('\n'))
            {
                string[] parts = line.TrimEnd('\r').Split('\t');
                if (parts.Length == 2)
                {
                    m_Strings[int.Parse(parts[0])] = parts[1];
                }
            }
        }
        return m_Strings.ContainsKey(id) ? m_Strings[id] : string.Empty;
    }

    public void F_ChangeScence(string sceneName)
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ClearScence, null);
        if (sceneName == "Quit")
        {
            Application.Quit();
            return;
        }
        SceneManager.LoadScene(sceneName);
    }

    public void CreatMessageReceived(string body)
    {
    }
}
