/*
 * Sends the "shop" and "verify" requests through the web helper with a Hashtable of fields and
 * handles their XML replies. The shop reply sets V_BuyEffect, and the verify reply drops
 * SettingDB's stored pending purchase.
 */
using System.Collections;

/// <summary>
/// The shop and the purchase checks.
/// </summary>
public class ShopDB : DataBase
{
    public string V_BuyEffect;

    public override void F_GetGameDataFromServer()
    {
        F_GetShopInfo();
    }

    public void F_CheckBuyIsSuccess2(string type, string pid, string receipt, string signature)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("type", type);
        hashtable.Add("pid", pid);
        hashtable.Add("receipt", receipt);
        hashtable.Add("signature", signature);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("verify", hashtable, Verify_CallBack, false);
    }

    public void F_CheckBuyIsSuccessPig2(string signature, string pid, string receipt)
    {
        // The pig variant takes the signature first, so its arguments are reordered here and sent
        // with type "pig".
        F_CheckBuyIsSuccess2("pig", pid, receipt, signature);
    }

    public void F_GetShopInfo()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("shop", new Hashtable(), Shop_CallBack, false);
    }

    private void Shop_CallBack(string xml)
    {
        V_BuyEffect = Node(xml, "shop").Attributes["buyEffect"].Value;
    }

    /// <summary>
    /// The answer settles the pending purchase; an unpaid one credits nothing.
    /// </summary>
    private void Verify_CallBack(string xml)
    {
        // The reply text is not read, so any reply deletes the stored purchase.
        m_ControlMgr.m_DBMgr.m_SettingDB.DeleteLastPurchase();
    }
}
