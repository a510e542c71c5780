/// <summary>
/// The race (ranking) and its reward.
/// </summary>
public class RaceDB : DataBase
{
    public string M_RandomActivityType;
    public object V_GetRaceEndInfo;

    public bool V_HasRankBonus()
    {
        return false;
    }

    public void F_GetRaceReward()
    {
    }

    public void RaceReward_CallBack(string xml)
    {
    }
}
