/// <summary>
/// Facebook friend invitations.
/// </summary>
public class FriendGiftDB : DataBase
{
    public bool V_IsFBFriendInvited;
}
