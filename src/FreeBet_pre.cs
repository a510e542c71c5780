/*
 * Shows a reward pop-up whose layout is chosen by the V_Mulitiply string and whose image and
 * labels come from V_FreeBet and V_LastWin. F_ShowAlert picks a branch, runs one of Init or Init2
 * to Init5 to switch on the matching effect objects and load art from the current mission's
 * resource pack, starts the sound, and finally clears V_FreeBet. Update then runs timed stages
 * from frame time. Stage 0 reveals the main animation for "0" and "2", and stage 2 hides NewEff
 * and closes the alert. Every close stops the sound and reports Cancel to the alert manager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 倍数奖励弹窗
/// </summary>
public class FreeBet_pre : ViewBase,AlertHandler
{


    public GameObject		         EffListsFather;
    public GameObject                Father;
    public GameObject                FatherValue;
    /// <summary>
    /// Indexed from 0 to 10 by F_ShowAlert and StartMainAnim, so it needs at least 11 entries.
    /// </summary>
    public GameObject[]              EffLists;
    /// <summary>
    /// Used by Init2 in blocks of five per result value; results 0 and 1 reach index 9, so it needs
    /// 10 entries.
    /// </summary>
    public GameObject[]              EffMaxLists;
	/// <summary>
	/// Used by Init3 in blocks of four; with result 0 the indexes are 0 to 3.
	/// </summary>
	public GameObject[]              EffMaxLists2;
	/// <summary>
	/// Used by Init4; with result 0 the indexes are 0 to 4.
	/// </summary>
	public GameObject[]              EffMaxLists3;
	/// <summary>
	/// Used by Init5 the same way as EffMaxLists3 is used by Init4.
	/// </summary>
	public GameObject[]              EffMaxLists4;
    /// <summary>
    /// Both main sprites receive the same texture in Init.
    /// </summary>
    public UISprite                  ImgFreeBetMain;
	public UISprite                  ImgFreeBetMain2;
    public UIAtlas                   FreeBetAtlas;

    public UISprite                  ImgFreeBet;
    
    public UILabel                   StartLab;
    public UILabel                   EndLab;
    
    public TweenPosition             MidPos;
    public TweenScale                MidScale;
    public TweenScale                RightScale;

    public GameObject                IconAdnimWormAnim;
    /// <summary>
    /// Stepped in Update only while m_PlayAnim is true, and restarted by RepalyAnim.
    /// </summary>
    private AnimHandle                          m_FreeBetAnim = new AnimHandle();

    private bool                                m_PlayAnim = false;
    /// <summary>
    /// Counts PlayAnimLastFrame calls; reaching m_AnimMaxCount triggers a replay, and
    /// m_AnimPlayMaxCount replays end the pop-up.
    /// </summary>
    private int                                 m_AnimCount = 0;
    private int                                 m_AnimMaxCount = 16;
    private int                                 m_AnimPlayMaxCount = 2;
    private int                                 m_AnimPlayCount = 0;

    private AudioClip                           m_FreeBet;
    private AudioSource                         m_EffSource = null;
    /// <summary>
    /// Each timed stage has a flag, an elapsed-seconds counter and a limit; Update advances only
    /// the stages whose flag is set.
    /// </summary>
    private bool                                m_IfEffSound0 = false;
    private float                               m_EffTimeSoundGo0 = 0;
    private float                               m_EffTimeSound0 = 2.0f;
    private bool                                m_IfEffSound1 = false;
    private float                               m_EffTimeSoundGo1 = 0;
    private float                               m_EffTimeSound1 = 5f;
    private bool                                m_IfEffSound2 = false;
    private float                               m_EffTimeSoundGo2 = 0;
    /// <summary>
    /// The 4-second default is lowered to 3 in the "4" to "8" branches.
    /// </summary>
    private float                               m_EffTimeSound2 = 4.0f;
    


	public GameObject NewEff;

    #region Function
    #region 初始化




    /// <summary>
    /// The chain of comparisons is ordered, so a V_Mulitiply value that matches no listed string
    /// falls to the final branch.
    /// </summary>
    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        initSoundEff();
        //设置显示的图片
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "0" || m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "2")
        {
            // For "0" and "2", Father stays hidden here; stage 0 later reveals it through
            // StartMainAnim.
            Init();
            PlayEff();
            // After m_EffTimeSound0 (2 s) has passed, Update calls StartMainAnim.
            m_IfEffSound0 = true;

            // The first icon value selects the argument, 8 or 9, given to all three spawned
            // instances, one per icon index 0 to 2.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(0) == 8)
            {
                for(int i = 0; i < 3;i++)
                {
                    //产生一个虫洞
                    Vector3 BeginPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(i);
                    CreatePositionBonusSonWormAnim(BeginPos, 8);
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    //产生一个虫洞
                    Vector3 BeginPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(i);
                    CreatePositionBonusSonWormAnim(BeginPos, 9);
                }
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "1")
        {

            Init();
            // The EffLists index depends on the branch: "1"→2, "3"→5, "4"→6, "5"→7, "6"→8, "7"→9,
            // "8"→10.
            EffLists[2].SetActive(true);
            PlayEff();
            Father.SetActive(true);
            
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "3")
        {
            Init();
            EffLists[5].SetActive(true);
            PlayEff();
            Father.SetActive(true);
            // Lifts the value group to local y 1250.
            FatherValue.transform.localPosition = new Vector3(0, 1250, 0);
            
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "4")
        {
            // Result 0 selects the first block of five in EffMaxLists; branch "5" passes 1 to
            // select indexes 5 to 9.
            Init2(0);
            EffLists[6].SetActive(true);
            PlayEff();
            Father.SetActive(true);
            FatherValue.transform.localPosition = new Vector3(0, 1250, 0);
			// Only matters once SatrtPlayFreeBetAnim starts stage 2.
			m_EffTimeSound2 = 3;
            // This branch dims the background to 0.8, while branches "5" to "8" set the alpha to
            // 0.
            m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "5")
        {
            Init2(1);
            EffLists[7].SetActive(true);
            PlayEff();
            Father.SetActive(true);
            FatherValue.transform.localPosition = new Vector3(0, 1250, 0);
            m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0);
			m_EffTimeSound2 = 3;
        }
		else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "6")
		{
			Init3(0);
			EffLists[8].SetActive(true);
			PlayEff();
			Father.SetActive(true);
			FatherValue.transform.localPosition = new Vector3 (0, 1250, 0);
			m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha (0);
			m_EffTimeSound2 = 3;
		}
		else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "7")
		{
			Init4(0);
			EffLists[9].SetActive(true);
			PlayEff();
			Father.SetActive(true);
			FatherValue.transform.localPosition = new Vector3 (0, 1250, 0);
			m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha (0);
			m_EffTimeSound2 = 3;
		}
		else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "8")
		{
			Init5(0);
			EffLists[10].SetActive(true);
			PlayEff();
			Father.SetActive(true);
			FatherValue.transform.localPosition = new Vector3 (0, 1250, 0);
			m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha (0);
			m_EffTimeSound2 = 3;
		}
        else
        {
            // For any other value, only the labels and image are set up, and Father appears at
            // once.
            Init();
            PlayEff();
            Father.SetActive(true);

        }

        // Must stay last, because Init and Init2 to Init5 all read V_FreeBet above.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet = 0;
    }

 #endregion


    #endregion
    /// <summary>
    /// Clones the prefab, passes index to its FreeBetAnim_pre if it has one, and parents the clone
    /// to the object tagged SlotsAndReward at the icon position shifted by -223 on z.
    /// </summary>
    private void CreatePositionBonusSonWormAnim(Vector3 pos,int index)
    {
        GameObject ObjWithE = Instantiate(IconAdnimWormAnim);
        ObjWithE.name = "PositionBonusSon";

        FreeBetAnim_pre tempWithE = ObjWithE.GetComponent<FreeBetAnim_pre>();
        if (tempWithE != null)
        {
            tempWithE.Init(index);
        }
        GameObject tempObj = GameObject.FindGameObjectWithTag("SlotsAndReward");

        ObjWithE.transform.parent = tempObj.transform;
        ObjWithE.transform.localScale = new Vector3(1, 1, 1);
        ObjWithE.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - 223);
        ObjWithE.SetActive(true);
    }
    /// <summary>
    /// Plays only when the V_Effect setting is non-zero, and keeps the AudioSource so OnClickClose
    /// can stop it.
    /// </summary>
    void PlayEff()
    {
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0) {
			m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip ( m_FreeBet, false);
		}
    }

    void OnClickClose()
    {
        if (m_EffSource)
        {
            m_EffSource.Stop();
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty);
    }

    void Start()
    {
    }
    /// <summary>
    /// Shows Father and one EffLists entry: "0" uses 0 or 1 and "2" uses 3 or 4, with the lower
    /// index chosen when the first icon is 8.
    /// </summary>
    private void StartMainAnim()
    {
        Father.SetActive(true);
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "0")
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(0) == 8)
            {
                EffLists[0].SetActive(true);
            }
            else
            {
                EffLists[1].SetActive(true);
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply == "2")
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(0) == 8)
            {
                EffLists[3].SetActive(true);
            }
            else
            {
                EffLists[4].SetActive(true);
            }
        }
    }

    void Update()
    {
        // The float cast makes the division fractional. For example, 1024×768 gives about 1.33,
        // which is at most 1.65, so the pop-up moves down 35; 1920×1080 gives 1.78 and is left
        // alone.
        if ((float)m_ControlMgr.m_DBMgr.V_ScreenW / m_ControlMgr.m_DBMgr.V_ScreenH <= 1.65f)
        {

			gameObject.transform.localPosition = new Vector3 (0, -35, 0);
        }
        if (m_IfEffSound0)
        {
            m_EffTimeSoundGo0 += Time.deltaTime;
            if (m_EffTimeSoundGo0 > m_EffTimeSound0)
            {
                m_EffTimeSoundGo0 = 0;
                m_IfEffSound0 = false;
                StartMainAnim();
                
            }
        }
        // When stage 1 ends, it reveals Father, destroys the effect container and plays the sound
        // again.
        if (m_IfEffSound1)
        {
            m_EffTimeSoundGo1 += Time.deltaTime;
            if (m_EffTimeSoundGo1 > m_EffTimeSound1)
            {
                m_EffTimeSoundGo1 = 0;
                m_IfEffSound1 = false;
                Father.SetActive(true);
                Destroy(EffListsFather);
                PlayEff();
            }
        }
        // When stage 2 ends, it hides NewEff and closes the alert.
        if (m_IfEffSound2)
        {
            m_EffTimeSoundGo2 += Time.deltaTime;
            if (m_EffTimeSoundGo2 > m_EffTimeSound2)
            {
                m_EffTimeSoundGo2 = 0;
                m_IfEffSound2 = false;
				NewEff.SetActive (false);
                OnClickClose();
            }
        }
        if (m_PlayAnim)
        {
            m_FreeBetAnim.F_Update();
        }
    }
	/// <summary>
	/// Sets the elapsed time to the limit; because the check is a strict greater-than, the next
	/// Update's deltaTime finishes stage 1.
	/// </summary>
	private void OnClickEnd()
	{
		m_EffTimeSoundGo1 = m_EffTimeSound1;
	}
    /// <summary>
    /// The V_FreeBet type gives an offset from 0 to 4 within the block chosen by result. For
    /// example, result 1 with Mulitiply_5 gives 1*5+2 = index 7. Types without a case, such as
    /// Mulitiply_1, activate nothing.
    /// </summary>
    private void Init2(int result)
    {
        switch ((EM_MulitiplyType)m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet)
        {
            case EM_MulitiplyType.Mulitiply_2:
                {
                    EffMaxLists[result * 5].SetActive(true);
                }
                break;
            case EM_MulitiplyType.Mulitiply_3:
                {
                    EffMaxLists[result * 5 + 1].SetActive(true);
                }
                break;
            case EM_MulitiplyType.Mulitiply_5:
                {
                    EffMaxLists[result * 5 + 2].SetActive(true);
                }
                break;
            case EM_MulitiplyType.Mulitiply_7:
                {
                    EffMaxLists[result * 5 + 3].SetActive(true);
                }
                break;
            case EM_MulitiplyType.Mulitiply_10:
                {
                    EffMaxLists[result * 5 + 4].SetActive(true);
                }
                break;

        }
    }
	/// <summary>
	/// Handles only 2, 3, 5 and 10, at offsets 0 to 3; Mulitiply_7 and Mulitiply_1 activate
	/// nothing.
	/// </summary>
	private void Init3(int result)
	{
		switch((EM_MulitiplyType)m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet)
		{
		case EM_MulitiplyType.Mulitiply_2:
			{
				EffMaxLists2[result * 4 ].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_3:
			{
				EffMaxLists2[result * 4 + 1].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_5:
			{
				EffMaxLists2[result * 4 + 2].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_10:
			{
				EffMaxLists2[result * 4 + 3].SetActive(true);
			}break;

		}
	}
	/// <summary>
	/// Uses a stride of 4 with offsets 0 to 4; with result 0, Mulitiply_10 activates index 4.
	/// </summary>
	private void Init4(int result)
	{
		switch((EM_MulitiplyType)m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet)
		{
		case EM_MulitiplyType.Mulitiply_2:
			{
				EffMaxLists3[result * 4 ].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_3:
			{
				EffMaxLists3[result * 4+ 1].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_5:
			{
				EffMaxLists3[result * 4+ 2].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_7:
			{
				EffMaxLists3[result * 4+ 3].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_10:
			{
				EffMaxLists3[result * 4+ 4].SetActive(true);
			}break;

		}
	}
	private void Init5(int result)
	{
		switch((EM_MulitiplyType)m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet)
		{
		case EM_MulitiplyType.Mulitiply_2:
			{
				EffMaxLists4[result * 4 ].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_3:
			{
				EffMaxLists4[result * 4+ 1].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_5:
			{
				EffMaxLists4[result * 4+ 2].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_7:
			{
				EffMaxLists4[result * 4+ 3].SetActive(true);
			}break;
		case EM_MulitiplyType.Mulitiply_10:
			{
				EffMaxLists4[result * 4+ 4].SetActive(true);
			}break;

		}
	}


    /// <summary>
    /// EndLab shows V_LastWin and StartLab shows it divided by the factor. For example, 1000 with
    /// Mulitiply_3 gives "1,000" and "333" under an en-US culture, since "n0" rounds to whole
    /// numbers with group separators. An unmatched type leaves both labels unchanged.
    /// </summary>
    private void Init()
    {
        float temp = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
        string tempImage =  string.Empty;
        switch((EM_MulitiplyType)m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet)
        {
		case EM_MulitiplyType.Mulitiply_1:
			{
				tempImage = "Mulitiply_1";

				EndLab.text = temp.ToString("n0");
				temp /= 1;
				StartLab.text = temp.ToString("n0");
			}
				break;
            case EM_MulitiplyType.Mulitiply_2:
                {
                    tempImage = "Mulitiply_2";

                    EndLab.text = temp.ToString("n0");
                    temp /= 2;
                    StartLab.text = temp.ToString("n0");
                }
                break;
            case EM_MulitiplyType.Mulitiply_3:
                {
                    tempImage = "Mulitiply_3";

                    EndLab.text = temp.ToString("n0");
                    temp /= 3;
                    StartLab.text = temp.ToString("n0");
                }
                break;
            case EM_MulitiplyType.Mulitiply_5:
                {
                    tempImage = "Mulitiply_5";

                    EndLab.text = temp.ToString("n0");
                    temp /= 5;
                    StartLab.text = temp.ToString("n0");
                }
                break;
            case EM_MulitiplyType.Mulitiply_7:
                {
                    tempImage = "Mulitiply_7";

                    EndLab.text = temp.ToString("n0");
                    temp /= 7;
                    StartLab.text = temp.ToString("n0");
                }
                break;
            case EM_MulitiplyType.Mulitiply_10:
                {
                    tempImage = "Mulitiply_10";

                    EndLab.text = temp.ToString("n0");
                    temp /= 10;
                    StartLab.text = temp.ToString("n0");
                }
                break;

        }

        // Art is looked up in the resource pack named after the current mission.
        string tempResPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D tempText = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(tempResPackName, tempImage);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ImgFreeBetMain, tempImage, tempText, "AllPngWH", "FreeBet");
        
        // Resizes the sprite to its new texture after the atlas swap.
        ImgFreeBetMain.MakePixelPerfect();

        //动效

        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ImgFreeBetMain2, tempImage, tempText, "AllPngWH", "FreeBet");
        ImgFreeBetMain2.MakePixelPerfect();
    }

    /// <summary>
    /// If no "Mulitiply" clip is found, m_FreeBet keeps its previous value.
    /// </summary>
    void initSoundEff()
    {
        string tempResPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempResPackName, "Mulitiply")!=null)
        {
            m_FreeBet = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempResPackName, "Mulitiply");
        }
    }
    /// <summary>
    /// Together with OnMidEnd, it enables tweens in order: MidPos and MidScale first, then
    /// RightScale.
    /// </summary>
    void OnLeftEnd()
    {
        MidPos.enabled = true;
        MidScale.enabled = true;
    }
    void OnMidEnd()
    {
        RightScale.enabled = true;
    }
    public void F_Init()
    {
        safeUseDB();
    }

    /// <summary>
    /// Shows NewEff and starts stage 2, whose timer closes the pop-up.
    /// </summary>
    void SatrtPlayFreeBetAnim()
    {
        NewEff.SetActive(true);
        m_IfEffSound2 = true;
    }
    /// <summary>
    /// Returns the atlas already stored under resName, or otherwise builds one from the pack
    /// texture using modelAtlas as the model.
    /// </summary>
    UIAtlas InitWildAnimRes(string resName,UIAtlas modelAtlas)
    {
        UIAtlas tempThis = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (tempThis == null)
        {
            string tempResPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D tempText = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(tempResPackName, resName);
            tempThis = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tempText, resName, modelAtlas,
                                                                "FreeBet");
        }
        return tempThis;
    }
    /// <summary>
    /// RepalyAnim resets m_AnimCount, so each replay takes 16 calls. The second replay, after 32
    /// calls in total, reaches m_AnimPlayMaxCount and ends the pop-up.
    /// </summary>
    void PlayAnimLastFrame()
    {
        m_AnimCount++;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            RepalyAnim();
            m_AnimPlayCount++;
            if (m_AnimPlayCount >= m_AnimPlayMaxCount)
            {
                F_PlayAnimEnd();
            }
        }
    }
    void RepalyAnim()
    {
        m_AnimCount = 0;
        m_FreeBetAnim.F_StopPlayAnim();

        // Registers this method's name as the callback, so PlayAnimLastFrame keeps being called on
        // this object.
        m_FreeBetAnim.F_StartPlayAnim(true, true, gameObject, "PlayAnimLastFrame");
    }
    /// <summary>
    /// Resets both counters so a later run starts from zero, hides ImgFreeBet, stops the animation
    /// and closes.
    /// </summary>
    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        m_AnimPlayCount = 0;
        ImgFreeBet.enabled = false;
        m_FreeBetAnim.F_StopPlayAnim();
        OnClickClose();
    }
}
