/*
 * Checks the game's SDK wiring and a few small components, mostly by booting the game through
 * TestGame, running its text commands and reading state back through the controller's DB manager.
 * Tests that call TestGame.Boot get fresh persistent data, while the component tests call
 * EngineLoop.Reset and build bare GameObjects instead. The Firebase tests wait in WaitForFirebase
 * before acting, because subscription finishes on a pool thread. The AppsFlyer checks read the
 * static AppsFlyer recorder's conversion data and tracked events.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The SDK start, push news, AppsFlyer, the ad gift and the small components.
/// </summary>
public class SdkTests
{
    /// <summary>
    /// Looked up on every access rather than cached, so after each Boot it resolves through the
    /// controller that is current then.
    /// </summary>
    private static SDKCtrl Sdk
    {
        get { return TestGame.Ctrl.m_DBMgr.m_SDKCtrl; }
    }

    /// <summary>Firebase subscribes from a pool thread; its token handler runs at once.</summary>
    private static void WaitForFirebase()
    {
        // Polls for up to 3 seconds until the helper's stored token equals the one
        // FirebaseMessaging reports; a timeout fails the test instead of letting later steps race
        // the subscription.
        Assert.True(SpinWait.SpinUntil(() => Sdk.V_FireBaseHelper.RegistrationToken == FirebaseMessaging.Token, 3000));
    }

    [Fact]
    public void SdkStart_TimerInitsFirebaseAtOnceAndAppsFlyerAfterASecond()
    {
        // Captured before Boot so the test can show the conversion data is unchanged right after
        // boot and changes only once the extra second has passed.
        string conversion = AppsFlyer.LastConversionData;
        TestGame.Boot();
        WaitForFirebase();
        Assert.Equal(conversion, AppsFlyer.LastConversionData);

        TestGame.Run("wait 1");

        Assert.NotEqual(conversion, AppsFlyer.LastConversionData);
    }

    [Fact]
    public void PushMessage_IsAddedToNewsWithItsTime()
    {
        TestGame.Boot();
        WaitForFirebase();
        SettingDB setting = TestGame.Ctrl.m_DBMgr.m_SettingDB;
        // A fresh Guid makes the body unique, so finding it at index 0 proves this push was stored
        // and not some earlier news.
        string text = "news " + Guid.NewGuid().ToString("N");

        TestGame.Run("push " + text);

        // The push is handled off the main thread, so the news count is polled rather than read
        // once.
        Assert.True(SpinWait.SpinUntil(() => setting.V_NewInfoNum > 0, 3000));
        SettingDB.NewsInfo news = setting.F_GetNewByIndex(0);
        Assert.Equal(text, news.NewsBody);
        // NewsTime holds six underscore-separated integers, year through second, which are rebuilt
        // into a DateTime that must lie within the last minute.
        int[] t = news.NewsTime.Split('_').Select(int.Parse).ToArray();
        Assert.InRange(DateTime.Now - new DateTime(t[0], t[1], t[2], t[3], t[4], t[5]), TimeSpan.Zero, TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void AppsFlyerPurchase_TracksTheEventWithItsValues()
    {
        TestGame.Boot();

        Sdk.V_AppsFlyerHelper.Purchase("4.99", "coins_499");

        AppsFlyer.TrackedEvent tracked = AppsFlyer.TrackedEvents.Last();
        Assert.Equal("af_purchase", tracked.Name);
        Assert.Equal("4.99", tracked.Values["af_revenue"]);
        Assert.Equal("coins_499", tracked.Values["af_content_id"]);
        // No currency is passed to Purchase, so "USD" has to come from the helper itself.
        Assert.Equal("USD", tracked.Values["af_currency"]);
    }

    [Theory]
    [InlineData("Organic", "Organic Install")]
    [InlineData("Non-organic", "Non-Organic Install")]
    public void AppsFlyerConversionData_ReachesTheHelper(string status, string line)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The status variable picks the conversion result, and console output is captured because
        // the helper reports it as a line on Console.
        Environment.SetEnvironmentVariable("SLOTS_AF_STATUS", status);
        Console.SetOut(output);
        try
        {
            TestGame.Boot();
            TestGame.Run("wait 1.5");
        }
        finally
        {
            // Restored in finally so later tests keep the real console and an unset status even
            // when Boot throws.
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("SLOTS_AF_STATUS", null);
        }
        // Lines are split on '\n' and stripped of '\r', so the match is against whole lines
        // whatever the line ending.
        Assert.Contains(line, output.ToString().Split('\n').Select(l => l.TrimEnd('\r')));
    }

    [Fact]
    public void LobbyGiftItem_PlaysTheAdAndCreditsTheBonus()
    {
        TestGame.Boot();
        // Logs in as a guest and gives the lobby time to settle before the gift item is looked up
        // by name.
        TestGame.Run("click UserLoginMgr OnClickGuestLogin", "wait 10", "key Escape", "wait 5");
        LvDB lv = TestGame.Ctrl.m_DBMgr.m_LvDB;
        ADFriendInfo_pre item = GameObject.Find("ADFriendInfo_1").GetComponent<ADFriendInfo_pre>();
        Assert.Equal("500", item.bonus.text);
        // Read only after the label shows 500, so the click must add exactly that shown bonus.
        long coins = lv.V_GetNowPoint;

        TestGame.Run("click ADFriendInfo_1 OnClickButton");

        Assert.Equal(coins + 500, lv.V_GetNowPoint);
    }

    /// <summary>
    /// ShowNext is private and is reached only by name through SendMessage, the way AnimMsger calls
    /// FunName.
    /// </summary>
    private class AnimEndReceiver : MonoBehaviour
    {
        public int Calls;

        void ShowNext()
        {
            Calls++;
        }
    }

    [Fact]
    public void AnimMsger_AnimEndSendsFunNameToObjOnlyWhenSet()
    {
        EngineLoop.Reset();
        AnimEndReceiver receiver = new GameObject("Receiver").AddComponent<AnimEndReceiver>();
        AnimMsger msger = new GameObject("Anim").AddComponent<AnimMsger>();
        msger.Obj = receiver.gameObject;
        msger.FunName = "ShowNext";

        msger.gameObject.SendMessage("AnimEnd");
        // With Obj cleared, the second AnimEnd must neither call the receiver nor throw; the count
        // of 1 and the empty exception list check both.
        msger.Obj = null;
        msger.gameObject.SendMessage("AnimEnd");

        Assert.Equal(1, receiver.Calls);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BuffaloEffect_AwakePlacesEachBuffaloAndItsTween()
    {
        EngineLoop.Reset();
        // LoadScene runs the registered builder, so BuffaloEffect's Awake runs during the load and
        // the buffalos are placed before the asserts.
        SceneManager.RegisterScene("Machine", () => BuffaloEffect.Build(new GameObject("Machine")));

        SceneManager.LoadScene("Machine");

        TweenPosition[] buffalos = GameObject.Find("BuffaloEff").GetComponent<BuffaloEff_pre>().buffaloTf;
        for (int i = 0; i < buffalos.Length; i++)
        {
            Vector3 pos = buffalos[i].transform.localPosition;
            Assert.True(buffalos[i].gameObject.activeSelf);
            // Buffalos are spaced 300 apart from -300: index 0 at -300, 1 at 0, 2 at 300. Each
            // tween starts at that placed position and ends 170 lower with z 0.
            Assert.Equal(-300 + 300 * i, pos.x);
            Assert.InRange(pos.y, -150, 19);
            Assert.Equal(pos, buffalos[i].from);
            Assert.Equal(new Vector3(pos.x, pos.y - 170, 0), buffalos[i].to);
        }
    }

    [Fact]
    public void Singleton_MakesOneObjectForEveryCall()
    {
        TestGame.Boot();

        Assert.Same(TestGame.Ctrl, Singleton<ControlMgr>.Instance);
        Assert.Same(Singleton<TimerUtil>.Instance, Singleton<TimerUtil>.Instance);
        Assert.Single(GameObject.AllObjects(), o => o.name == "ControlMgr");
        Assert.Single(GameObject.AllObjects(), o => o.name == "TimerUtil");
    }

    [Fact]
    public void UITiledSprite_TypeIsAlwaysTiled()
    {
        EngineLoop.Reset();
        UISprite sprite = new GameObject("Tiled").AddComponent<UITiledSprite>();

        // The setter must ignore any other type, so reading it back still gives Tiled.
        sprite.type = UISprite.Type.Simple;

        Assert.Equal(UISprite.Type.Tiled, sprite.type);
    }

    [Fact]
    public void UIViewport_LateUpdateFitsItsCameraBetweenTheMarkers()
    {
        EngineLoop.Reset();
        // With a 1000-pixel square screen, the expected rect (0.2, 0.4, 0.4, 0.5) means the
        // markers land at pixels 200 to 600 across and 400 to 900 up.
        Screen.width = 1000;
        Screen.height = 1000;
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        UIViewport viewport = new GameObject("Viewport").AddComponent<UIViewport>();
        viewport.topLeft = new GameObject("TopLeft").transform;
        viewport.topLeft.position = new Vector3(-3, 4, 0);
        viewport.bottomRight = new GameObject("BottomRight").transform;
        viewport.bottomRight.position = new Vector3(1, -1, 0);
        viewport.fullSize = 2f;

        // One frame is enough for LateUpdate to run and add and fit the viewport's Camera.
        EngineLoop.Frame(Game.FrameTime);

        Camera cam = viewport.GetComponent<Camera>();
        // An orthographicSize of 1 matches fullSize 2 scaled by the 0.5 height fraction.
        Assert.Equal(0.2f, cam.rect.x, 4);
        Assert.Equal(0.4f, cam.rect.y, 4);
        Assert.Equal(0.4f, cam.rect.width, 4);
        Assert.Equal(0.5f, cam.rect.height, 4);
        Assert.Equal(1f, cam.orthographicSize, 4);
    }
}
