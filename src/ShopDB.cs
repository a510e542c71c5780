/// <summary>
/// The shop and the purchase checks.
/// </summary>
public class ShopDB : DataBase
{
    public string V_BuyEffect;

    public void F_CheckBuyIsSuccess2(string a, string b, string c, string d)
    {
    }

    public void F_CheckBuyIsSuccessPig2(string a, string b, string c)
    {
    }

    public void F_GetShopInfo()
    {
    }
}
