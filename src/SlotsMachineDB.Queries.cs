/*
 * Holds the per-spin result queries and the machine setup readers of SlotsMachineDB. The spin
 * result lives in flat cell lists: m_slotsIcon is indexed reel by reel per m_IconEachRow,
 * alongside the win-line lists and the parallel m_speLine/m_spePoint/m_spePos lists. The F_Get*
 * lookups read these lists and log a fallback instead of throwing on a too-large index.
 * F_SetJackPotMission and F_SetDragonsMission parse server strings into keyed dictionaries, while
 * ReadPlayTableConfig and ReadSlotsConfig load the current mission's XML from the resource pack
 * through a shared m_xmlDoc, so m_NowMission must be set first. The Reset/Clean methods empty
 * per-spin lists before a new result is filled in.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Linq;
using Random = UnityEngine.Random;

public partial class SlotsMachineDB : DataBase
{
    /// <summary>
    /// Only logs: bonus and scatter icons each get a note, and every other id is logged as an
    /// error.
    /// </summary>
    private void HandleSpecialInfo(int IconId)
    {
        //这个函数为了获取特殊中奖的链接和位置信息的，	
        switch ((EM_SoltsIconInfo)IconId)
        {
            case EM_SoltsIconInfo.icon_bonus:
                Debug.Log("发现小游戏中奖");
                break;
            case EM_SoltsIconInfo.icon_scattee:
                Debug.Log("发现免费摇动");
                break;
            default:
                Debug.LogError("特殊中奖类型的图标不存在，图标id为：" + IconId);
                break;
        }
    }

    private void SplitSpecWinStr(string WinStr)
    {
        //这个东西是为了拆分字符串用的，在一个函数里面拆分会出问题，为了方便把函数拿出来的
        //32,3,0,1|35,3,0,1

        string[] temp = WinStr.Split(',');
        // The three lists are appended together, so position i in each describes the same special
        // win; the fourth field of the sample entry is not read.
        m_speLine.Add(int.Parse(temp[0]));
        m_spePoint.Add(int.Parse(temp[1]));
        m_spePos.Add(temp[2]);
    }

    /// <summary>
    /// 这一段时JackPot的界面需求
    /// </summary>
    public void F_SetJackPotMission(string jackPotMission)
    {
        // State is reset first; m_JackPotPosData is emptied here and not refilled by this method.
        m_IsJackPot = false;
        m_JackPotPosData.Clear();
        m_JackPotData.Clear();
        //int,int,float,float|
        string[] jackPotEntries = jackPotMission.Split(',');
       
        // Each comma-separated entry is key_go_all_value_minbet. For example, "1_3_10_500.5_2"
        // stores key 1 with Go 3, All 10 and Value 500.5, and sets the min bet to 2. An entry with
        // fewer than five parts throws, including the single entry an empty string produces.
        for (int i = 0; i < jackPotEntries.Length; i++)
        {
            JackPotData tempJackPotData = new JackPotData();

            string[] lineData = jackPotEntries[i].Split('_');

            tempJackPotData.JackPotGo = int.Parse(lineData[1]);
            tempJackPotData.JackPotAll = int.Parse(lineData[2]);
            tempJackPotData.JackPotValue = float.Parse(lineData[3]);
            // Overwritten by every entry, so V_JackPotMinBet returns the last entry's value.
            m_JackPotMinBet = float.Parse(lineData[4]);

            // Dictionary.Add throws on a repeated key, so keys must be unique within one string.
            m_JackPotData.Add(int.Parse(lineData[0]), tempJackPotData);
        }
    }

    public int F_GetJackPotPosCount()
    {
        //获得玩法的个数
        if (m_JackPotPosData.Count > 0)
            return m_JackPotPosData.Count;
        else
            return 0;
    }

    /// <summary>
    /// Hands out the live list, so a caller's changes alter this object's state; an empty list
    /// gives null, not an empty list.
    /// </summary>
    public List<int> F_GetJackPotPosData()
    {
        //根据索引获得玩法的的位置的索引编号
        if (m_JackPotPosData.Count > 0)
            return m_JackPotPosData;
        else
        {
            Debug.Log("JackPotPosKey错误");
            return null;
        }
    }

    public int F_GetJackPotCount()
    {
        //获得玩法的个数
        if (m_JackPotData.Count > 0)
            return m_JackPotData.Count;
        else
            return 0;
    }

    /// <summary>
    /// Looks up by the key parsed from each entry's first field, not by insertion position; a
    /// missing key logs and returns null.
    /// </summary>
    public JackPotData F_GetJackPotDataByIndex(int index)
    {
        //根据索引获得玩法的数据
        if (m_JackPotData.ContainsKey(index))
            return m_JackPotData[index];
        else
        {
            Debug.Log("JackPotKey错误");
            return null;
        }
    }

    public bool V_IsJackPotBonus
    {
        get { return m_IsJackPotBonus; }
        set { m_IsJackPotBonus = value; }
    }

    public bool V_IfJackPotMinBetStart
    {
        get { return m_IfJackPotMinBetStart; }
        set { m_IfJackPotMinBetStart = value; }
    }

    /// <summary>
    /// Read-only; it is set only while parsing a jackpot string.
    /// </summary>
    public float V_JackPotMinBet
    {
        get { return m_JackPotMinBet; }
    }

    /// <summary>
    /// Reads and writes the m_IsJackPot flag, which F_SetJackPotMission resets to false.
    /// </summary>
    public bool V_JackPotValue
    {
        get { return m_IsJackPot; }
        set { m_IsJackPot = value; }
    }

    
    /// <summary>
    /// 这一段时Presents的界面需求
    /// </summary>
    public void F_SetDragonsMission(string DragonsMission)
    {
        // All dragon state is reset first; nothing is kept from the previous string.
        m_DragonsData.Clear();
        m_DragonsPosList.Clear();
        m_IsDragons = false;
        m_DragonsBonus = 0;
        m_DragonsShowBonus = 0;
        //int,int,int,float,float,float,float|
        string[] txtInfo = DragonsMission.Split('|');        
        string[] dragonsData = txtInfo[0].Split(',');
        // The string has four '|' parts: entries, positions, show bonus and bonus. Each
        // comma-separated entry is index_all_go_bet, with All before Go (the reverse of the
        // jackpot order). For example, "1_5_2_1.5,2_8_0_3|4,7|100|250" gives keys 1 and 2,
        // positions [4, 7], show bonus 100 and bonus 250.
        for (int i = 0; i < dragonsData.Length; i++)
        {
            DragonsData tempDragonsData = new DragonsData();

            string[] lineData = dragonsData[i].Split('_');
            tempDragonsData.DragonsIndex = int.Parse(lineData[0]);
            tempDragonsData.DragonsAll = int.Parse(lineData[1]);
            tempDragonsData.DragonsGo = int.Parse(lineData[2]);
            tempDragonsData.DragonsBet = float.Parse(lineData[3]);

            // The first field serves as both DragonsIndex and the dictionary key; a repeated key
            // throws.
            m_DragonsData.Add(int.Parse(lineData[0]), tempDragonsData);
        }

        // An empty position part leaves m_DragonsPosList empty and m_IsDragons false.
        if (txtInfo[1] != string.Empty)
        {
            dragonsData = txtInfo[1].Split(',');
            for (int i = 0; i < dragonsData.Length; i++)
            {
                m_DragonsPosList.Add(int.Parse(dragonsData[i]));
            }

            if (m_DragonsPosList.Count > 0)
            {
                m_IsDragons = true;
            }
        }

        // With fewer than four '|' parts, these reads throw IndexOutOfRangeException.
        m_DragonsShowBonus = float.Parse(txtInfo[2]);
        m_DragonsBonus = float.Parse(txtInfo[3]);
    }

    public int F_GetDragonsCount()
    {
        //获得玩法的个数
        if (m_DragonsData.Count > 0)
            return m_DragonsData.Count;
        else
            return 0;
    }

    public DragonsData F_GetDragonsDataByIndex(int index)
    {
        //根据索引获得玩法的数据
        if (m_DragonsData.ContainsKey(index))
            return m_DragonsData[index];
        else
        {
            Debug.Log("DragonsKey错误");
            return null;
        }
    }

    /// <summary>
    /// The setter swaps in the caller's list reference rather than copying it.
    /// </summary>
    public List<int> V_DragonsPosList
    {
        get { return m_DragonsPosList; }
        set { m_DragonsPosList = value; }
    }

    public float V_DragonsBonus
    {
        get { return m_DragonsBonus; }
        set { m_DragonsBonus = value; }
    }

    public float V_DragonsShowBonus
    {
        get { return m_DragonsShowBonus; }
        set { m_DragonsShowBonus = value; }
    }


    public bool V_DragonsValue
    {
        get { return m_IsDragons; }
        set { m_IsDragons = value; }
    }

    public int V_Dragon1Num
    {
        get { return m_Dragon1Num; }
        set { m_Dragon1Num = value; }
    }

    public int V_Dragon2Num
    {
        get { return m_Dragon2Num; }
        set { m_Dragon2Num = value; }
    }

    public int V_Dragon3Num
    {
        get { return m_Dragon3Num; }
        set { m_Dragon3Num = value; }
    }

    public int V_Dragon4Num
    {
        get { return m_Dragon4Num; }
        set { m_Dragon4Num = value; }
    }
    public bool V_IfDropCollect
    {
        get { return m_IfDropCollect; }
        set { m_IfDropCollect = value; }
    }

    public string V_DropName
    {
        get { return m_DropName; }
        set { m_DropName = value; }
    }

    public bool V_IfCollectMissionBonus
    {
        get { return m_IfCollectMissionBonus; }
        set { m_IfCollectMissionBonus = value; }
    }


    public bool V_IfStartAddProp
    {
        get { return m_IfStartAddProp; }
        set { m_IfStartAddProp = value; }
    }

    public bool V_IfGuidProp
    {
        get { return m_IfGuidProp; }
        set { m_IfGuidProp = value; }
    }

    public int V_AddPropType
    {
        get { return m_AddPropType; }
        set { m_AddPropType = value; }
    }

    public int V_AddPropValue
    {
        get { return m_AddPropValue; }
        set { m_AddPropValue = value; }
    }





    public int V_RowCount
    {
        get { return m_RowCount; }
        set { m_RowCount = value; }
    }

    /// <summary>
    /// Horizontal spacing between reel centres; RewardConfig multiplies it by each reel's offset
    /// from the middle.
    /// </summary>
    public int V_RowPexL
    {
        get { return m_RowPexL; }
        set { m_RowPexL = value; }
    }

    /// <summary>
    /// Vertical spacing between icons within a reel, applied the same way to row offsets.
    /// </summary>
    public int V_RowPexW
    {
        get { return m_RowPexW; }
        set { m_RowPexW = value; }
    }

    public int V_IconInRowCount
    {
        get { return m_IconInRowCount; }
        set { m_IconInRowCount = value; }
    }

    public int V_AllIconCount
    {
        get { return m_AllIconCount; }
        set { m_AllIconCount = value; }
    }

    /// <summary>
    /// Icons per reel; their order and counts define the flat cell index used by m_slotsIcon,
    /// F_GetRowNum and the icon positions.
    /// </summary>
    public List<int> V_IconEachRow
    {
        get { return m_IconEachRow; }
        set { m_IconEachRow = value; }
    }

    public List<int> V_AddIconEachRow
    {
        get { return m_AddIconEachRow; }
        set { m_AddIconEachRow = value; }
    }

    public long V_SmallWinTime
    {
        get { return m_SmallWinTime; }
        set { m_SmallWinTime = value; }
    }

    public long V_SmallSmallWinTime
    {
        get { return m_SmallSmallWinTime; }
        set { m_SmallSmallWinTime = value; }
    }

    public long V_TinyWinTime
    {
        get { return m_TinyWinTime; }
        set { m_TinyWinTime = value; }
    }

    public long V_TinyTinyWinTime
    {
        get { return m_TinyTinyWinTime; }
        set { m_TinyTinyWinTime = value; }
    }

    public long V_MidWinTime
    {
        get { return m_MidWinTime; }
        set { m_MidWinTime = value; }
    }

    public long V_MidMidWinTime
    {
        get { return m_MidMidWinTime; }
        set { m_MidMidWinTime = value; }
    }

    public int F_GetRowNum(int index)
    {
        // Walks the reels, keeping the half-open range [rowStart, rowEnd) each one covers. With
        // m_IconEachRow [3, 4, 3], index 5 falls in reel 1's range 3..6 and returns 1, while a
        // negative index or one at or past the total of 10 returns -1.
        int rowStart = 0;
        int rowEnd = 0;

        //这个函数会判断当前的index属于那一行
        for (int i = 0; i < m_IconEachRow.Count; i++)
        {
            rowStart = rowEnd;
            rowEnd += m_IconEachRow[i];
            if (rowStart <= index && index < rowEnd)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// An out-of-range line logs an error and returns 1 instead of throwing; only the upper bound
    /// is checked, so a negative index still throws.
    /// </summary>
    public int F_GetWinIconNumByLine(int lineIndex)
    {
        //查询当前第几根中间线拥有的某个图标的数量'32,3,0,1,3'
        if (lineIndex < m_winNum.Count)
        {
            return m_winNum[lineIndex];
        }
        else
        {
            Debug.LogError("查询中奖图标数目的超过了中奖线的上限");
            return 1;
        }
    }


    /// <summary>
    /// Uses the same fallback as F_GetWinIconNumByLine: a logged error and 1 when lineIndex is past
    /// the end.
    /// </summary>
    public int F_GetWinIconIdByLine(int lineIndex)
    {
        if (lineIndex < m_winPoint.Count)
        {
            return m_winPoint[lineIndex];
        }
        else
        {
            Debug.LogError("查询中奖图标时超过了中奖线数的上限");
            return 1;
        }
    }

    /// <summary>
    /// These line lookups fail quietly: -1 here, an empty string for the bonus and null for the
    /// line list.
    /// </summary>
    public int F_GetLineIdByIndex(int index)
    {
        if (index < m_winLine.Count)
        {
            return m_winLine[index];
        }
        else
        {
            return -1;
        }
    }

    public string F_GetLineBonusByIndex(int index)
    {
        if (index < m_winLineBonus.Count)
        {
            return m_winLineBonus[index];
        }
        else
        {
            return "";
        }
    }

    public string F_GetLineIdListByIndex(int index)
    {
        if (index < m_winLineList.Count)
        {
            return m_winLineList[index];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the icon id as text; an index past the end logs and yields "1".
    /// </summary>
    public string F_GetIconByIndex(int index)
    {
        if (index < m_slotsIcon.Count)
        {
            return m_slotsIcon[index].ToString();
        }
        else
        {
            Debug.LogError("查询位置的图标信息没有，位置为：" + index);
            return "1";
        }
    }

    public bool F_IfIconContains(int iconId)
    {
        for (int i = 0; i < m_slotsIcon.Count; i++)
        {
            if (m_slotsIcon[i] == iconId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects every matching flat index in ascending order; an empty list means the icon is
    /// absent, the case where F_IfIconContains gives false.
    /// </summary>
    public List<int> F_IconContainsList(int iconId)
    {
        List<int> resList = new List<int>();
        for (int i = 0; i < m_slotsIcon.Count; i++)
        {
            if (m_slotsIcon[i] == iconId)
            {
                resList.Add(i);
            }
        }
        return resList;
    }
    
    /// <summary>
    /// The integer twin of F_GetIconByIndex, but its fallback is 0 rather than "1".
    /// </summary>
    public int F_GetIconIntByIndex(int index)
    {
        if (index < m_slotsIcon.Count)
        {
            return m_slotsIcon[index]; 
        }
        else
        {
            Debug.LogError("查询位置的图标信息没有，位置为：" + index);
            return 0; 
        }
    }


    public void F_SetIconIntByIndex(int index,int Value)
    {
        // An index at or past the end is ignored without a log; the grid never grows here.
        if (index < m_slotsIcon.Count)
        {
            m_slotsIcon[index] = Value;
        }
    }

    public int F_GetSpeWinLineIdByIndex(int index)
    {
        // The special-win lookups read the parallel lists SplitSpecWinStr fills. Past the end they
        // log an error and return 0, 0 and an empty string respectively.
        if (index < m_speLine.Count)
        {
            return m_speLine[index];
        }
        else
        {
            Debug.LogError("当前特殊中奖里面没有指定序号的线：" + index);
            return 0;
        }
    }

    public int F_GetSpeWinIconIdByIndex(int index)
    {
        if (index < m_spePoint.Count)
        {
            return m_spePoint[index];
        }
        else
        {
            Debug.LogError("当前特殊中奖里面没有指定序号的图标：" + index);
            return 0;
        }
    }

    public string F_GetSpeWinIconPosByIndex(int index)
    {
        if (index < m_spePos.Count)
        {
            return m_spePos[index];
        }
        else
        {
            Debug.LogError("当前特殊中奖里面没有指定序号的图标位置：" + index);
            return string.Empty;
        }
    }


    //这个函数会检测特殊中奖里面得所有的成员是否有中奖线ID，是否已经有计算结果了
    public bool F_IsAllSpeWinLineHasId()
    {
        // A line id of 0 counts as not yet assigned; an empty m_speLine returns true.
        for (int i = 0; i < m_speLine.Count; i++)
        {
            if (m_speLine[i] == 0)
            {
                return false;
            }
        }

        return true;
    }

    public static Int16 StrToShort(string str)
    {
        // Throws FormatException on non-numeric text and OverflowException outside -32768..32767.
        return Int16.Parse(str);
    }

    /// <summary>
    /// Lower bounds of the icon-id ranges CheckAddIcon tests, paired by position with
    /// V_SlotsIconNumHigh; both come from SlotsConfig.
    /// </summary>
    public List<int> V_SlotsIconNumLow
    {
        get { return m_SlotsIconNumLow; }
    }

    public List<int> V_SlotsIconNumHigh
    {
        get { return m_SlotsIconNumHigh; }
    }

    public string V_addIconBgDown
    {
        get { return m_addIconBgDown; }
    }

    public List<string> V_AddIconOnce
    {
        get { return m_AddIconOnce; }
    }

    /// <summary>
    /// Maps cell index to icon id for the cells CheckAddIcon found inside a configured range.
    /// </summary>
    public Dictionary<int, int> V_AddIconDList
    {
        get { return m_AddIconDList; }
        set { m_AddIconDList = value; }
    }

    public bool V_IfHotSymbol
    {
        get { return m_IfHotSymbol; }
        set { m_IfHotSymbol = value; }
    }

    public int V_HotSymbolTime
    {
        get { return m_HotSymbolTime; }
    }

    public float V_HotSymbolBonusPer
    {
        get { return m_HotSymbolBonusPer; }
    }

    public int V_HotSymbolIcon
    {
        get { return m_HotSymbolIcon; }
    }

    public List<int> V_HotSymbolPos
    {
        get { return m_HotSymbolPos; }
    }

    public float V_HotSymbolBonus
    {
        get { return m_HotSymbolBonus; }
    }

    public List<int> V_PositionBonusPos
    {
        get { return m_PositionBonusPos; }
    }

    public List<string> V_ScattarExtraPos
    {
        get { return m_ScattarExtraPos; }
    }
    
    public Dictionary<string, string> V_ScattarExtraNum
    {
        get { return m_ScattarExtraNum; }
    }

    public long V_PositionBonusBonus
    {
        get { return m_PositionBonusBonus; }
    }
    public float V_PositionBonusBonusOne
    {
        get { return m_PositionBonusBonusOne; }
    }

    public bool V_IfPositionBonusOnce
    {
        get { return m_IfPositionBonusOnce; }
        set { m_IfPositionBonusOnce = value; }
    }

    public int V_CompassWildStartPos
    {
        get { return m_CompassWildStartPos; }
    }

    public bool V_IfUseWild
    {
        get { return m_IfUseWild; }
        set { m_IfUseWild = value; }
    }

    public bool V_IfUseCoin
    {
        get { return m_IfUseCoin; }
        set { m_IfUseCoin = value; }
    }

    public int V_UseDoubleCoinResult
    {
        get { return m_UseDoubleCoinResult; }
        set { m_UseDoubleCoinResult = value; }        
    }

    public List<int> V_UseWildResult
    {
        get { return m_UseWildResult; }
        set { m_UseWildResult = value; }        
    }

    public bool V_IfWildProp
    {
        get { return m_IfWildProp; }
        set { m_IfWildProp = value; }
    }

    public int V_CompassWildDir
    {
        get { return m_CompassWildDir; }
    }

    public List<int> V_CompassWildEndPos
    {
        get { return m_CompassWildEndPos; }
    }

    public List<int> V_NtoNWildStartPos
    {
        get { return m_NtoNWildStartPos; }
    }

    public List<int> V_NtoNWildEndPos
    {
        get { return m_NtoNWildEndPos; }
    }

    public bool V_IfRespin
    {
        get { return m_IfRespin; }
        set { m_IfRespin = value; }
    }

    public int V_RespinNum
    {
        get { return m_RespinNum; }
        set { m_RespinNum = value; }
    }

    public int V_RespinAll
    {
        get { return m_RespinAll; }
        set { m_RespinAll = value; }
    }

    public Dictionary<int, List<int>> V_RespinAnim
    {
        get { return m_RespinAnim; }
    }

    public bool F_IsExitsSlotsType(EM_SlotsGameStyle type)
    {
        // Compares the enum's numeric value as text, so a type whose value is 3 matches a
        // SlotsType entry "3", not its name.
        string typeId = ((int)type).ToString();
        if (m_NowMission.SlotsType.Count > 0 && m_NowMission.SlotsType.Contains(typeId))
        {
            return true;
        }
        return false;
    }

    private void CheckSpecAndShow2()
    {
        // Nothing happens unless the current mission lists the LongIcon game style.
        if (F_IsExitsSlotsType(EM_SlotsGameStyle.LongIcon))
        {
            // With FreeNotLongIcon set, the long-icon scan is skipped at a free-spin start that is
            // not a new second free spin, and on the first free-spin end. Without that setting,
            // the scan always runs.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeNotLongIcon != string.Empty)
            {
                //如果是第一次的Free,那么Free的第一次的长图标是不会显示的
                if ((!m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin2 && m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin) || m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
                {

                }
                else
                {
                    CheckLongIcon2();
                }
            }
            else
            {
                CheckLongIcon2();
            }
        }
    }

    private void ReadPlayTableConfig()
    {
        // A null result means the pack has no PlayTable entry; all five fields are then blanked.
        string playTableXml = m_ControlMgr.m_ResHelper.F_GetStringInResPack(m_NowMission.name, "PlayTable");
        if (playTableXml != null)
        {
            // m_xmlDoc is shared with ReadSlotsConfig, so each reader reloads it before querying.
            m_xmlDoc.LoadXml(playTableXml);
            XmlNodeList nodeLs = m_xmlDoc.SelectNodes("root/PlayTable");
            if (nodeLs != null && nodeLs.Count > 0)
            {
                // Every PlayTable node overwrites the same fields, so the last one wins. A
                // document with no such node leaves m_PlayerTable as it was, and a node missing
                // one of the five attributes throws.
                for (int i = 0; i < nodeLs.Count; i++)
                {
                    m_PlayerTable.BackGround = nodeLs[i].Attributes["BackGround"].Value;
                    m_PlayerTable.BG = nodeLs[i].Attributes["BG"].Value;
                    m_PlayerTable.End = nodeLs[i].Attributes["End"].Value;
                    m_PlayerTable.Left = nodeLs[i].Attributes["Left"].Value;
                    m_PlayerTable.Right = nodeLs[i].Attributes["Right"].Value;
                }
            }
        }
        else
        {
            m_PlayerTable.BackGround = string.Empty;
            m_PlayerTable.BG = string.Empty;
            m_PlayerTable.End = string.Empty;
            m_PlayerTable.Left = string.Empty;
            m_PlayerTable.Right = string.Empty;
        }
    }
    public List<string> V_ALLTopCollectName
    {
        get { return m_ALLTopCollectName; }
    }

    public string V_LockWildSound
    {
        get { return m_LockWildSound; }
    }

    public string V_FreespinWildSound
    {
        get { return m_FreeSpinWildSound; }
    }

    public string V_Respin
    {
        get { return m_Respin; }
    }

    public string V_MiddleBigIcon
    {
        get { return m_MiddleBigIcon; }
    }

    public string V_TurntableType
    {
        get { return m_TurntableType; }
    }

    public bool V_WildFreeSpin
    {
        get { return m_WildFreeSpin; }
    }

    public PlayTable V_PlayTable { get { return m_PlayerTable; } }
    public int V_TimeBarTime { get { return m_TimeBarTime; } }
    public int V_TimeBarType { get { return m_TimeBarType; } }
    public int V_TimeBarGo { get { return m_TimeBarGo; } }
    public int V_TimeBarAll { get { return m_TimeBarAll; } }
    public int V_DailyBarType { get { return m_DailyBarType; } }
    public string V_DailyBarScr { get { return m_DailyBarScr; } }
    public int V_DailyBarGo { get { return m_DailyBarGo; } }
    public int V_DailyBarAll { get { return m_DailyBarAll; } }
    public long V_DailyBarBonusC { get { return m_DailyBarBonusC; } }
    public long V_DailyBarBonusAll { get { return m_DailyBarBonusAll; } }

    /// <summary>
    /// Reads root/SlotsConfig and root/LongIcon of the mission's "SlotsConfig". An attribute that
    /// is absent, or a pack without the entry, gives the value its default.
    /// </summary>
    private void ReadSlotsConfig()
    {
        // m_CanShowLongIcon is cleared before the pack is read, so a mission without LongIcon
        // nodes ends up with none.
        string slotsConfigXml = m_ControlMgr.m_ResHelper.F_GetStringInResPack(m_NowMission.name, "SlotsConfig");
        XmlNode node = null;
        m_CanShowLongIcon.Clear();
        if (slotsConfigXml != null)
        {
            m_xmlDoc.LoadXml(slotsConfigXml);
            node = m_xmlDoc.SelectSingleNode("root/SlotsConfig");
            XmlNodeList nodeLs = m_xmlDoc.SelectNodes("root/LongIcon");
            for (int i = 0; i < nodeLs.Count; i++)
            {
                LongIcon longIcon = new LongIcon();
                longIcon.show = nodeLs[i].Attributes["show"].Value.Split(',');
                // Keyed by id with Add, so a repeated id throws; show holds the comma-split
                // attribute as strings.
                m_CanShowLongIcon.Add(int.Parse(nodeLs[i].Attributes["id"].Value), longIcon);
            }
        }
        // Enum.Parse throws ArgumentException when SlotPanel names no EM_SlotPanelType member;
        // ThreeToFive is used only when the attribute or node is absent.
        m_SlotPanel = (EM_SlotPanelType)Enum.Parse(typeof(EM_SlotPanelType), ConfigValue(node, "SlotPanel", "ThreeToFive"));
        V_FreeSpinEndBg = ConfigValue(node, "FreeSpinEndBg", string.Empty);
        V_FreeSpinEndPosNum = ConfigValue(node, "FreeSpinEndPosNum", string.Empty);
        V_FreeSpinEndPosCoin = ConfigValue(node, "FreeSpinEndPosCoin", string.Empty);
        V_FreeSpinEndPosButton = ConfigValue(node, "FreeSpinEndPosButton", string.Empty);
        V_FreeSpinResNameEffOnce = ConfigValue(node, "FreeSpinResNameEffOnce", string.Empty);
        V_Mulitiply = ConfigValue(node, "Mulitiply", string.Empty);
        V_Clone = ConfigValue(node, "Clone", string.Empty);
        V_SpeedUpAnimName = ConfigValue(node, "SpeedUpAnimName", string.Empty);
        V_SpeedUpSoundName = ConfigValue(node, "SpeedUpSoundName", string.Empty);
        V_SpeedFiveSoundName = ConfigValue(node, "SpeedFiveSoundName", string.Empty);
        V_SpeedScattarNum = ConfigValue(node, "SpeedScattarNum", "0");
        V_NoBonusSpeed = ConfigValue(node, "NoBonusSpeed", string.Empty);
        V_FreeNotLongIcon = ConfigValue(node, "FreeNotLongIcon", string.Empty);
        SpeedUpReelShanRow = ConfigList(node, "SpeedUpReelShanRow");
        SpeedUpReelJiaSuRow = ConfigList(node, "SpeedUpReelJiaSuRow");
        m_MiddleBigIcon = ConfigValue(node, "MiddleBigIcon", string.Empty);
        m_TurntableType = ConfigValue(node, "TurntableType", string.Empty);
        // Only the exact lower-case text "true" enables it; "True" reads as false.
        m_WildFreeSpin = ConfigValue(node, "WildFreeSpin", "false") == "true";
        m_LockWildSound = ConfigValue(node, "LockWildSound", string.Empty);
        m_FreeSpinWildSound = ConfigValue(node, "FreeSpinWildSound", string.Empty);
        m_Respin = ConfigValue(node, "Respin", string.Empty);
        m_ALLTopCollectName = ConfigList(node, "ALLTopCollectName");
        // For example, SlotsIconNumLow="10,20" gives [10, 20]; any non-numeric part makes
        // int.Parse throw inside ConvertAll.
        m_SlotsIconNumLow = ConfigList(node, "SlotsIconNumLow").ConvertAll<int>(int.Parse);
        m_SlotsIconNumHigh = ConfigList(node, "SlotsIconNumHigh").ConvertAll<int>(int.Parse);
        // Reel speeds, in icon heights a second, and the wait between two reels' stops in seconds.
        RowSpeed = int.Parse(ConfigValue(node, "RowSpeed", "30"));
        RowFreeSpeed = int.Parse(ConfigValue(node, "RowFreeSpeed", "40"));
        RowSlowSpeed = int.Parse(ConfigValue(node, "RowSlowSpeed", "5"));
        RowUpSpeed = int.Parse(ConfigValue(node, "RowUpSpeed", "10"));
        // RowStopDelayTime is the only float here; the speeds go through int.Parse, so a
        // fractional speed such as "30.5" throws.
        RowStopDelayTime = float.Parse(ConfigValue(node, "RowStopDelayTime", "0.2"));
    }

    private string ConfigValue(XmlNode node, string name, string defaultValue)
    {
        // Only a null node or an absent attribute gives the default; an attribute that is present
        // but empty returns the empty string.
        if (node == null || node.Attributes[name] == null)
            return defaultValue;
        return node.Attributes[name].Value;
    }

    private List<string> ConfigList(XmlNode node, string name)
    {
        string value = ConfigValue(node, name, string.Empty);
        // An empty value gives an empty list rather than one empty entry, while "a,,b" keeps its
        // empty middle entry.
        return value == string.Empty ? new List<string>() : new List<string>(value.Split(','));
    }

    private void ResetSpecRuleVal()
    {
        // Returns the wild-change and big-icon spin state to false, its icon ids to 0 and its
        // lists to empty, ready for the next result.
        m_IsChangeWild = false;
        m_IsChangeWild2 = false;
        m_IsBigRankWild = false;
        m_ChangeWildIcon2 = 0;
        m_BigRankWildIcon = 0;
        m_BigIconStartIndex.Clear();
        m_BigIconInRow.Clear();
        m_ChangeWildIndex.Clear();
        m_ChangeWildIndex2.Clear();
        m_ChangeWildRow.Clear();
        m_BigRankWildIndex.Clear();
        m_ChangeIconList.Clear();
    }

    private void ResetRewardLine()
    {
        // Empties every list the win display reads, including AllWinPos.
        m_RewardIconList.Clear();
        m_RewardBoxAnim.Clear();
        m_RewardIconAnim.Clear();
        m_RewardIconAnimFather.Clear();
        m_RewardLongIconAnim.Clear();
        AllWinPos.Clear();
    }

    private void CleanAllLockWild()
    {
        // The index and sound lists are cleared together so they stay paired by position.
        V_LockWildIndex.Clear();
        V_LockWildSoundList.Clear();
    }

    private void CleanAllLockIcon()
    {
        V_LockIconIndex.Clear();
        V_LockIconSoundList.Clear();
    }

    /// <summary>
    /// Keeps the cell in m_AddIconDList when its icon lies in one of the ranges
    /// m_SlotsIconNumLow[i]..m_SlotsIconNumHigh[i].
    /// </summary>
    private void CheckAddIcon(int index)
    {
        // Ranges are inclusive and paired by position: with Low [10, 20] and High [12, 25], icons
        // 11 and 25 are kept and icon 15 is not. High needs at least as many entries as Low. A
        // cell that matches no range is not removed from m_AddIconDList.
        for (int i = 0; i < m_SlotsIconNumLow.Count; i++)
        {
            if (m_slotsIcon[index] >= m_SlotsIconNumLow[i] && m_slotsIcon[index] <= m_SlotsIconNumHigh[i])
            {
                m_AddIconDList[index] = m_slotsIcon[index];
            }
        }
    }

    /// <summary>
    /// The cells that hold a long icon of m_CanShowLongIcon get the long icon animation.
    /// </summary>
    private void CheckLongIcon2()
    {
        // Rebuilt from scratch on each call; only the icon id's presence as a key is checked, not
        // its show list.
        m_RewardLongIconAnim.Clear();
        for (int i = 0; i < m_slotsIcon.Count; i++)
        {
            if (m_CanShowLongIcon.ContainsKey(m_slotsIcon[i]))
            {
                m_RewardLongIconAnim.Add(i);
            }
        }
    }
}
