/*
 * Drives the Login scene through TestGame, which boots the game, runs scripted "click", "key" and
 * "wait" commands, and exposes the controller whose managers and databases each test reads back.
 * Each test boots afresh, gives input, then checks which named panels are active, what the login
 * stored in settings, and which scene is loaded.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The Login scene that the example builds.
/// </summary>
public class LoginTests
{
    /// <summary>
    /// A missing object counts as inactive instead of throwing, so tests can assert that a panel is
    /// absent or hidden with one call.
    /// </summary>
    static bool Active(string name)
    {
        GameObject obj = GameObject.Find(name);
        return obj != null && obj.activeInHierarchy;
    }

    [Fact]
    public void LoginScreenOpensWithMusicTrackingAndTutorialEvents()
    {
        TestGame.Boot();
        UserLoginView view = GameObject.Find("UserLoginView").GetComponent<UserLoginView>();
        Assert.True(TestGame.Ctrl.m_SoundMgr.F_IsPlayingSoundEff(view.BGSound));
        Assert.False(TestGame.Ctrl.m_PhoneHelper.m_IsCheckFrist);
        Assert.False(TestGame.Ctrl.m_DBMgr.m_SettingDB.V_TestSttep0);
        Assert.False(TestGame.Ctrl.m_DBMgr.m_SettingDB.V_TestSttep1);
        Assert.False(Active("InitPanel"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GuestLoginShowsTheLoadingPanel()
    {
        TestGame.Boot();
        TestGame.Run("click UserLoginMgr OnClickGuestLogin");
        Assert.True(Active("LoadingPanel"));
        Assert.Equal(EM_AccoutStyle.Guest, TestGame.Ctrl.m_DBMgr.m_SettingDB.V_FBState);
    }

    [Fact]
    public void FacebookLoginRunsTheSdkLoginThenWithASessionShowsTheLoadingPanel()
    {
        TestGame.Boot();
        FB.SetSession(false);
        TestGame.Run("click UserLoginMgr OnClickFBLogin");
        Assert.Equal(1, FB.LoginCalls);
        Assert.False(Active("LoadingPanel"));
        Assert.Equal(FB.TestUserId, TestGame.Ctrl.m_DBMgr.m_SettingDB.V_UsedFBId);

        // The first click's SDK login is expected to leave a session behind, so this click must
        // not call the SDK again (the count stays 1) and goes on to loading as a Facebook account.
        TestGame.Run("click UserLoginMgr OnClickFBLogin");
        Assert.Equal(1, FB.LoginCalls);
        Assert.True(Active("LoadingPanel"));
        Assert.Equal(EM_AccoutStyle.FaceBook, TestGame.Ctrl.m_DBMgr.m_SettingDB.V_FBState);
        Assert.Equal(FB.TestUserId, TestGame.Ctrl.m_DBMgr.m_LvDB.V_FBAccount);
    }

    [Fact]
    public void HelpOpensContactUsAndTheBackKeyClosesItThenAsksToQuit()
    {
        TestGame.Boot();
        TestGame.Run("click UserLoginView OnClickHelp");
        Assert.True(Active("ContactUs"));
        // The first Escape only closes the contact page; the second, with nothing open, brings up
        // the quit prompt.
        TestGame.Run("key Escape");
        Assert.False(TestGame.Ctrl.m_AlertMgr.F_IsHasAlert());
        TestGame.Run("key Escape");
        Assert.True(Active("QuitConfirm"));
    }

    [Fact]
    public void NewPlayerWaitsForTheTutorialPackThenPassesTheFacebookLoginAlert()
    {
        TestGame.Boot();
        UISlider bar = GameObject.Find("UserLoginView").GetComponent<UserLoginView>().LoadingPanel.prog_Load;
        TestGame.Run("click UserLoginMgr OnClickGuestLogin");
        // A new guest holds the bar at 0.6 while the Tutorial pack downloads, then the Facebook
        // login alert keeps the scene on Login until Escape dismisses it and loading finishes.
        Assert.Equal(0.6f, bar.sliderValue, 1);
        TestGame.Run("wait 10");
        Assert.True(TestGame.Ctrl.m_ResHelper.F_IsExitsResPackFile("Tutorial"));
        Assert.True(Active("FacebookLogin"));
        Assert.True(bar.sliderValue < 1f);
        Assert.Equal("Login", SceneManager.ActiveSceneName);

        TestGame.Run("key Escape", "wait 5");
        Assert.Equal(1f, bar.sliderValue);
        Assert.Equal("Scence", SceneManager.ActiveSceneName);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ReturningPlayerLogsInThroughTheServerWithNoAlert(bool facebook)
    {
        TestGame.Boot();
        FB.SetSession(false);
        TestGame.Run("click UserLoginMgr OnClickGuestLogin", "wait 10", "key Escape", "wait 5");
        // The first run created the player; after Restart the second login is expected to find
        // that player and go straight to the game scene.
        TestGame.Restart();
        FB.SetSession(facebook);
        TestGame.Run(facebook ? "click UserLoginMgr OnClickFBLogin" : "click UserLoginMgr OnClickGuestLogin", "wait 5");
        Assert.Equal("Scence", SceneManager.ActiveSceneName);
        string id = TestGame.Ctrl.m_DBMgr.m_SettingDB.V_UsedUserId;
        Assert.NotEqual("0", id);
        Assert.Equal(id, TestGame.Ctrl.m_DBMgr.m_LvDB.V_UserId);
        // The test server's players.txt must hold the user id, a tab, then the Facebook id or "0"
        // for a guest, e.g. "5\t0".
        Assert.Contains(id + "\t" + (facebook ? FB.TestUserId : "0"), System.IO.File.ReadAllText(Game.Server.DataPath("players.txt")));
    }
}
