using System.Collections.Generic;

/// <summary>
/// The player's bag: bonuses and start-game gifts.
/// </summary>
public class BagDB : DataBase
{
    public List<string> V_BagBonusList = new List<string>();
    public string V_StartGameBagID;
    public List<string> V_StartGameBagList = new List<string>();
    public int V_StartGameBagNum;

    public void F_GetGiftById(string id, int flag)
    {
    }
}
