using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook login and profile queries.
/// </summary>
public class FaceBookHelper
{
    private ControlMgr m_ControlMgr;

    public FaceBookHelper(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
    }

    /// <summary>
    /// The Graph API query for a player's picture.
    /// </summary>
    public static string GetPictureURL(string facebookId, int width, int height)
    {
        return "/" + facebookId + "/picture?type=square&width=" + width + "&height=" + height;
    }

    /// <summary>
    /// Runs Facebook's login; on success stores the Facebook id.
    /// </summary>
    public void FB_CallFBLogin(Action<string> callback)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, result =>
        {
            if (FB.IsLoggedIn)
            {
                string fbId = AccessToken.CurrentAccessToken.UserId;
                m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true, fbId);
                m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = fbId;
                if (callback != null)
                {
                    callback(fbId);
                }
            }
        });
    }

    /// <summary>
    /// Asks the Graph API for the player's name and friends; the callback gets the raw reply.
    /// </summary>
    public void FB_GetUserNickNameAndFriend(Action<string> callback)
    {
        FB.API("/me?fields=id,name,friends", HttpMethod.GET, result =>
        {
            if (callback != null)
            {
                callback(result.RawResult);
            }
        });
    }
}
