/*
 * Builds GiftSystem as a scene root with an ad bonus of 500 and two items, "ADFriendInfo_0" and
 * "ADFriendInfo_1", each with a "bonus" label child.
 */
using UnityEngine;

/// <summary>
/// The lobby's rewarded-ad gift: GiftSystem_pre with two ADFriendInfo_pre items.
/// </summary>
public static class GiftItem
{
    public static void Build()
    {
        GameObject giftObj = new GameObject("GiftSystem");
        GiftSystem_pre gift = giftObj.AddComponent<GiftSystem_pre>();
        gift.ADBonus = 500;
        gift.ADItems = new ADFriendInfo_pre[2];
        for (int i = 0; i < gift.ADItems.Length; i++)
        {
            GameObject itemObj = Scene.Child(giftObj, "ADFriendInfo_" + i);
            gift.ADItems[i] = itemObj.AddComponent<ADFriendInfo_pre>();
            gift.ADItems[i].bonus = Scene.Child(itemObj, "bonus").AddComponent<UILabel>();
        }
    }
}
