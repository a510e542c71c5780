/// <summary>
/// The player's VIP level.
/// </summary>
public class VipDB : DataBase
{
    public class VipInfo
    {
        public int VipLevel;
    }

    public VipInfo V_VipInfo = new VipInfo();
}
