/*
 * Shows the summary alert at the end of free spins: spin count and total winnings, optionally an
 * effect prefab, and a "win more" button. Start fills everything at once. It loads sounds, calls
 * ShowInfo, loads a Resources prefab whose index comes from V_FreeSpinResNameEffOnce, and sets the
 * background alpha. Every close path, whether Esc, back, win-more or F_ClosedAlert, ends in
 * OnClickCloseLate. That method stops the sound, unregisters the Esc handler, sends EndFreeSpin
 * with "1" and returns forgo.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinEnd_pre : ViewBase,AlertHandler,EventHandler
{
    public GameObject WinMore;

    /// <summary>
    /// 开始出现的表现集合
    /// </summary>
    public GameObject[] StartEffList;

    /// <summary>
    /// 盒子的自动消失动画
    /// </summary>
    public TweenAlpha AutoEnd;
    public GameObject FirstObj;
    public GameObject SecondObj;
    public UISprite StartBG;
    public UILabel FreeTime2;
    public UILabel WinGold2;

    /// <summary>
    /// 开始界面选择的Box
    /// </summary>
    public GameObject StartBox;
    public UILabel FreeTime;
    public UILabel WinGold;
    public AudioClip SoundEff;
    public UIFont font;

    private int index;
    GameObject EffObj;
    UILabel EffObjLable;
    private AudioClip m_Audio;
    private AudioSource m_Source;

    #region 初始化
	void Start () 
    {

        // Starts at zero scale, so nothing is visible at first.
        transform.localScale = Vector3.zero;

        name = "FreeSpinEnd";

        safeUseDB();
        // Undone in OnClickCloseLate, so Esc handling ends on close.
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        initSoundEff();
        // ShowInfo must run after initSoundEff's pack lookup and before anything else reads
        // V_FreeSpinAll, because it resets that value to 0.
        ShowInfo();

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResNameEffOnce != string.Empty)
        {
            //从Resources里面加载
            index = int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResNameEffOnce);
            // int.Parse throws on non-numeric text; "3" gives the prefab name
            // "3_FreeSpinEndPrefab" under FreeSpinResources/FreeSpinEndPrefab.
            string tempstringName = index + "_FreeSpinEndPrefab";
            // Grows the array so index fits; for example, length 2 with index 3 becomes length 4,
            // with slot 2 left null.
            if (StartEffList.Length <= index)
            {
                System.Array.Resize(ref StartEffList, index + 1);
            }
            if ((Resources.Load("FreeSpinResources/FreeSpinEndPrefab/" + tempstringName) as GameObject) != null)
            {
                StartEffList[index] = Resources.Load("FreeSpinResources/FreeSpinEndPrefab/" + tempstringName) as GameObject;
            }
            else
            {
                StartEffList[index] = null;
            }
            // When the prefab exists, a copy is placed under this alert at unit scale and zero
            // position.
            if (StartEffList[index] != null)
            {
                if (StartEffList.Length > index)
                {

                    m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);
                    EffObj = Instantiate(StartEffList[index]);
                    EffObj.name = "EffObj";
                    EffObj.transform.parent = transform;
                    EffObj.transform.localScale = Vector3.one;
                    EffObj.transform.localPosition = Vector3.zero;

                    // The prefab's first UILabel shows the total winnings at y 0, and the alert's
                    // own background and second labels are hidden so only the prefab's text is
                    // shown.
                    EffObjLable = EffObj.GetComponentInChildren<UILabel>();
                    if (EffObj.GetComponentInChildren<UILabel>() != null)
                    {
                        EffObjLable.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll.ToString("n0");
                        
                        EffObjLable.depth = 2;
                        EffObjLable.font = font;
                        EffObjLable.transform.localPosition = new Vector3(EffObjLable.transform.localPosition.x, 0, EffObjLable.transform.localPosition.z);
                        EffObjLable.transform.localScale = new Vector3(1f, 1f, 1f);
                        StartBG.gameObject.SetActive(false);
                        FreeTime2.gameObject.SetActive(false);
                        WinGold2.gameObject.SetActive(false);
                    }
                }
            }
            else
            {

                m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);
            }
        }
        else
        {
            m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);
        }

        // WinMore appears only when SpinTurntable2_value is set and SpinTurntable2_Type is
        // "freespin".
        if (m_ControlMgr.m_DBMgr.m_SettingDB.SpinTurntable2_value != null && m_ControlMgr.m_DBMgr.m_SettingDB.SpinTurntable2_Type == "freespin")
        {
            
            WinMore.SetActive(true);
        }
      

        

    }
    void StartFreeSpinEnd()
    {
        PlayDiamondStartEff();
    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }
    #endregion
    public void F_ShowAlert(string Parameter) 
    {
    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickBack()
    {
        OnClickClose();
    }
    /// <summary>
    /// Sets SpinTurntable2_Active to "1" before the normal close path.
    /// </summary>
    void OnClickWinMore()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.SpinTurntable2_Active = "1";
        OnClickClose();
    }
    void OnClickClose()
    {
        OnClickCloseLate();
    }
    /// <summary>
    /// Stops the sound and unregisters before sending EndFreeSpin and setting the alert result.
    /// </summary>
    void OnClickCloseLate()
    {
        StopDiamondStartEff();
        UnregisterObjEvent(this);

        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpin, "1", null);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
       
    }

    /// <summary>
    /// A non-empty V_FreeSpinEndBg switches to the SecondObj layout with a pack background. Its
    /// three items are placed from "x,y" strings, so "120,-40" gives (120, -40, -1). Each string
    /// needs at least two numeric parts, or the indexing or parsing throws.
    /// </summary>
    void ShowInfo()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinEndBg != string.Empty)
        {
            FirstObj.SetActive(false);
            SecondObj.SetActive(true);
            string tempString = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinEndBg;

            string tempResPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D tempText = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(tempResPackName, tempString);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(StartBG, tempString, tempText, "AllPngWH", "FreeSpinEnd");
            StartBG.MakePixelPerfect();


            string[] tempPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinEndPosNum.Split(',');
            FreeTime2.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll.ToString();
            FreeTime2.gameObject.transform.localPosition = new Vector3(float.Parse(tempPos[0]), float.Parse(tempPos[1]), -1);

            tempPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinEndPosCoin.Split(',');
            WinGold2.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll.ToString("n0");
            WinGold2.gameObject.transform.localPosition = new Vector3(float.Parse(tempPos[0]), float.Parse(tempPos[1]), -1);

            tempPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinEndPosButton.Split(',');
            StartBox.gameObject.transform.localPosition = new Vector3(float.Parse(tempPos[0]), float.Parse(tempPos[1]), -1);
        }
        // String 60055 serves as the format with the spin count as its argument. V_FreeSpinAll is
        // then cleared, so a second call would show 0.
        FreeTime.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60055), m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll.ToString());
        WinGold.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll.ToString("n0");
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll = 0;
    }

    /// <summary>
    /// m_Audio is reset to null when absent, while SoundEff keeps its inspector value unless the
    /// pack supplies one.
    /// </summary>
    void initSoundEff()
    {
        string tempResPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempResPackName, "FreeSpinEndSound") != null)
        {
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempResPackName, "FreeSpinEndSound");
        }
        else
        {
            m_Audio = null;
        }
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempResPackName, "FreeSpinEndEffSound") != null)
        {
            SoundEff = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempResPackName, "FreeSpinEndEffSound");
        }
    }
    /// <summary>
    /// Prefers m_Audio and reuses its AudioSource on later calls; otherwise plays SoundEff on a new
    /// source each time. Both paths require a non-zero V_Effect setting.
    /// </summary>
    void PlayDiamondStartEff()
    {
        if (m_Audio != null)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
            {
                if (m_Source == null)
                {
                    m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
                }
                else
                {
                    m_Source.Play();
                }
            }
        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
            {
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
            }
        }
    }
    /// <summary>
    /// Stops only while the effect setting is on and the source is still playing.
    /// </summary>
    void StopDiamondStartEff()
    {
        if (m_Source != null)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
            {
                if (m_Source.isPlaying)
                    m_Source.Stop();
            }
        }
    }
}
