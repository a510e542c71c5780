/*
 * Parses the race reply into the rank bonus and end info, then sends ScenceViewRace so handlers
 * read the new values.
 */
using System.Xml;

/// <summary>
/// The race (ranking) and its reward.
/// </summary>
public class RaceDB : DataBase
{
    public string M_RandomActivityType;
    public object V_GetRaceEndInfo;
    private long m_RankBonus;

    public bool V_HasRankBonus()
    {
        return m_RankBonus > 0;
    }

    public void F_GetRaceReward()
    {
    }

    public void RaceReward_CallBack(string xml)
    {
        XmlNode node = Node(xml, "race");
        m_RankBonus = node == null ? 0 : long.Parse(node.Attributes["bonus"].Value);
        // A missing race element or an empty end attribute leaves the end info null.
        V_GetRaceEndInfo = node == null || node.Attributes["end"].Value == string.Empty ? null : node.Attributes["end"].Value;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceViewRace, null);
    }
}
