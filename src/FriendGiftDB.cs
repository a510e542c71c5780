/*
 * Posts the server's "gift" call and records from the reply whether Facebook friends were invited.
 */
using System.Collections;

/// <summary>
/// Facebook friend invitations.
/// </summary>
public class FriendGiftDB : DataBase
{
    public bool V_IsFBFriendInvited;

    public override void F_GetGameDataFromServer()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("gift", new Hashtable(), Friend_CallBack, false);
    }

    private void Friend_CallBack(string xml)
    {
        // Only "1" counts as invited; a reply without a friend element or invited attribute throws
        // here.
        V_IsFBFriendInvited = Node(xml, "friend").Attributes["invited"].Value == "1";
    }
}
