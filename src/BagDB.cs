/*
 * Holds the bag lists from the server's "gift" reply and asks for single gifts by id. The startup
 * request has no parameters, and Bag_CallBack fills both lists from the "bag" node's attributes.
 * F_GetGiftById posts id and flag, and Gift_CallBack turns the reply into an event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The player's bag: bonuses and start-game gifts.
/// </summary>
public class BagDB : DataBase
{
    public List<string> V_BagBonusList = new List<string>();
    public List<string> V_StartGameBagList = new List<string>();
    public int V_StartGameBagNum;

    public string V_StartGameBagID
    {
        // The first start-game gift, or an empty string when there is none.
        get { return V_StartGameBagList.Count > 0 ? V_StartGameBagList[0] : string.Empty; }
    }

    public override void F_GetGameDataFromServer()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("gift", new Hashtable(), Bag_CallBack, false);
    }

    private void Bag_CallBack(string xml)
    {
        XmlNode node = Node(xml, "bag");
        V_BagBonusList = List(node.Attributes["bonus"].Value);
        V_StartGameBagList = List(node.Attributes["start"].Value);
        // Counted once from the parsed list, so it matches the list only until either one changes.
        V_StartGameBagNum = V_StartGameBagList.Count;
    }

    public void F_GetGiftById(string id, int flag)
    {
        Hashtable par = new Hashtable();
        par.Add("id", id);
        par.Add("flag", flag);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("gift", par, Gift_CallBack, false);
    }

    private void Gift_CallBack(string xml)
    {
        // Only an "ok" attribute of exactly "1" counts as success; anything else sends
        // GetBagNotOK.
        bool ok = Node(xml, "gift").Attributes["ok"].Value == "1";
        m_ControlMgr.m_EventMgr.SendEvent(ok ? EM_GAMEEVENT.GetBagOK : EM_GAMEEVENT.GetBagNotOK, null);
    }
}
