/*
 * At start, fills each ad item with the ad bonus; when a rewarded ad reports an earned reward,
 * adds that bonus to the player's coins.
 */
using UnityEngine;

/// <summary>
/// The gift panel: rewarded-ad gifts.
/// </summary>
public class GiftSystem_pre : ViewBase
{
    public ADFriendInfo_pre[] ADItems;
    public long ADBonus;

    void Start()
    {
        for (int loop = 0; loop < ADItems.Length; loop++)
        {
            ADItems[loop].BagInfo(ADBonus.ToString(), gameObject);
        }
    }

    public void OnClickAD()
    {
        m_ControlMgr.m_DBMgr.m_SDKCtrl.V_GoogleAdmobHelper.F_ShowRewardedAd(() =>
        {
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(ADBonus);
        });
    }
}
