/*
 * xUnit tests that boot the game, drive it with TestGame.Run scripts of clicks, keys and waits,
 * and check the lobby view, the top alert and the player databases. Data writes an edited copy of
 * the server's lobby.xml to a new temp folder and points SLOTS_LOBBY_DATA at it. Lobby chains
 * Data, Boot, a one-second wait, loading "Scence" and three more seconds. Data can also be called
 * partway through a test to change what the next server fetch returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The "Scence" lobby against the server stand-in's lobby data.
/// </summary>
public class LobbyTests : IDisposable
{
    /// <summary>
    /// "user isNew=0" sets an attribute, and each other entry removes its element, so the lobby
    /// opens with none of these pop-ups queued.
    /// </summary>
    static readonly string[] NoPopUps = { "user isNew=0", "daybonus", "collect", "firstbuy", "activity", "quest", "interstitial" };

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so the data folder
    /// setting and the Facebook session do not carry into the next test.
    /// </summary>
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("SLOTS_LOBBY_DATA", null);
        FB.SetSession(false);
    }

    static DBMgr Db
    {
        get { return TestGame.Ctrl.m_DBMgr; }
    }

    static ScenceView View
    {
        // The view is looked up again on each use, so after a scene reload the test gets the new
        // scene's view, not a destroyed one.
        get { return GameObject.Find("ScenceView").GetComponent<ScenceView>(); }
    }

    static string Top()
    {
        GameObject top = TestGame.Ctrl.m_AlertMgr.V_TopAlert;
        // The engine's == treats a destroyed alert as null, so a closed alert gives null here.
        return top == null ? null : top.name;
    }

    /// <summary>
    /// The server's lobby data with edits: "element attr=value" sets an attribute, "element"
    /// alone drops the element.
    /// </summary>
    internal static void Data(params string[] edits)
    {
        XElement data = XElement.Load(Path.Combine(AppContext.BaseDirectory, "ServerData", "lobby.xml"));
        foreach (string edit in edits)
        {
            // For example, "collect fundMax=3" splits into collect, fundMax and 3, which sets
            // fundMax="3" on the first <collect> element, while "daybonus" gives a single part, so
            // that element is removed. First() throws when no such element exists.
            string[] p = edit.Split(' ', '=');
            XElement element = data.Descendants(p[0]).First();
            if (p.Length == 1)
            {
                element.Remove();
            }
            else
            {
                element.SetAttributeValue(p[1], p[2]);
            }
        }
        // Each call reloads the untouched base file and writes to a new folder, so edits from an
        // earlier call are not kept.
        string dir = Path.Combine(Path.GetTempPath(), "slots-lobby-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        data.Save(Path.Combine(dir, "lobby.xml"));
        Environment.SetEnvironmentVariable("SLOTS_LOBBY_DATA", dir);
    }

    /// <summary>
    /// A new player, the "Scence" scene loaded straight after the start, synced.
    /// </summary>
    static void Lobby(params string[] edits)
    {
        Data(edits);
        TestGame.Boot();
        TestGame.Run("wait 1");
        SceneManager.LoadScene("Scence");
        TestGame.Run("wait 3");
    }

    [Fact]
    public void NewPlayerSyncsAndClosesEachPopUpToOpenTheNext()
    {
        Data("user theme=1");
        TestGame.Boot();
        TestGame.Run("click UserLoginMgr OnClickGuestLogin", "wait 10", "key Escape", "wait 5", "wait 3");
        ScenceView view = View;
        Assert.False(view.CheckMisInfoBg.activeSelf);
        Assert.True(view.ScencePanelFather.activeSelf);
        Assert.Equal("big_bg_snow", view.BackGround.spriteName);
        Assert.True(view.SnowDown.activeSelf);
        Assert.Equal("SVip_2", view.SVipCard.spriteName);
        Assert.True(view.PigMult[1].activeSelf && !view.PigIdel.enabled);
        List<string> seen = new List<string>();
        // The bound of 20 stops the loop if an alert never closes; each pass records the alert on
        // top and then presses Escape.
        for (int i = 0; i < 20 && Top() != null; i++)
        {
            seen.Add(Top());
            TestGame.Run("key Escape", "wait 0.5");
        }
        Assert.Equal(new[] { "CardInfo", "FundInfo", "FirstBuy", "ActiveInfoBox", "QuestAlert_2", "QuestAlert_FreeSpinWin", "QuestAlert_MegaWin", "BackToLobbyAd", "DailyTurntable", "WelcomeBonus" }, seen);
        Assert.True(view.SenceAdObj.activeSelf);
        Assert.Empty(Db.m_LvDB.V_DailyTurntable);
        Assert.Empty(EngineLoop.Exceptions);
        SceneManager.LoadScene("Scence");
        TestGame.Run("wait 1");
        Assert.Equal(new[] { "Buffalo" }, Db.m_LvDB.V_NextOpenMission);
    }

    [Theory]
    [InlineData(true, 5)]
    [InlineData(false, 1)]
    public void TheLobbyResyncsEvery120SecondsWhileAutoLoadIsOn(bool autoLoad, int level)
    {
        Lobby(NoPopUps);
        Data("user level=5");
        TestGame.Ctrl.m_PhoneHelper.canAutoLoad = autoLoad;
        // The first check falls before the 120-second resync and the second falls after it (115 +
        // 6 = 121). With auto-load on, the resync picks up level 5 from the data edited above;
        // with it off, the level stays at 1.
        EngineLoop.RunFor(115f, 0.5f);
        Assert.Equal(1, Db.m_LvDB.V_Level);
        TestGame.Run("wait 6");
        Assert.Equal(level, Db.m_LvDB.V_Level);
    }

    [Fact]
    public void AResyncWhoseImageNeverArrivesHidesItsOverlayAfter50Seconds()
    {
        Lobby(NoPopUps);
        Assert.False(View.CheckMisInfoBg.activeSelf);
        // Port 0 lets the system choose a free port. The listener accepts connections but never
        // answers, so the image request hangs.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        // Keeps the activity element, because its removal edit is filtered out, and points its
        // image at the silent listener.
        Data(NoPopUps.Where(e => e != "activity").Append("item ActiveImgAdd=http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/sale.png").ToArray());
        EngineLoop.RunFor(120f, 0.5f);
        // Polls for at most 300 × 0.03 s, about 9 s, until the resync has started.
        for (int i = 0; i < 300 && !TestGame.Ctrl.m_PhoneHelper.AutoCheckMission; i++)
        {
            TestGame.Run("wait 0.03");
        }
        TestGame.Run("wait 1");
        Assert.True(View.CheckMisInfoBg.activeSelf);
        EngineLoop.RunFor(50f, 0.5f);
        Assert.False(View.CheckMisInfoBg.activeSelf);
        silent.Stop();
    }

    [Theory]
    [InlineData(1, "pid1")]
    [InlineData(2, null)]
    [InlineData(3, "pid1")]
    [InlineData(4, null)]
    [InlineData(5, null)]
    public void APendingPurchaseIsVerifiedOrDroppedAndNothingIsCredited(int type, string verified)
    {
        Data(NoPopUps);
        TestGame.Boot();
        // The saved purchase has the form type|pid|order|sig|coins. Types 1 and 3 post pid1 for
        // verification, and only type 5 keeps the purchase saved; in every row the gold stays at
        // 50000.
        PlayerPrefs.SetString("LastPurchase", type + "|pid1|order1|sig1|coins");
        string posted = null;
        Func<Dictionary<string, string>, string> verify = Game.Server.Actions["verify"];
        // Wraps the shared verify action to record the posted pid. The finally block restores the
        // original so that later tests are not affected.
        Game.Server.Actions["verify"] = fields => { posted = fields["pid"]; return verify(fields); };
        try
        {
            TestGame.Run("wait 1");
            SceneManager.LoadScene("Scence");
            TestGame.Run("wait 3");
        }
        finally
        {
            Game.Server.Actions["verify"] = verify;
        }
        Assert.Equal(verified, posted);
        Assert.Equal(type == 5, Db.m_SettingDB.IfLastPurchase());
        Assert.Equal(50000, Db.m_LvDB.V_GetNowPoint);
    }

    [Theory]
    [InlineData("3", "1,2", "FundInfo")]
    [InlineData("-1", "", "FirstBuy")]
    [InlineData("3", "1,3", "FirstBuy")]
    public void TheFundShowsWhenItsMaximumIsNotCollected(string max, string collected, string top)
    {
        // The fund shows only when its maximum is set and is not among the collected values: max 3
        // with 1,2 gives FundInfo, while max -1, or 3 already collected, leaves FirstBuy on top.
        Lobby("user isNew=0", "daybonus", "collect card=0", "collect fundMax=" + max, "collect fund=" + collected);
        Assert.Equal(top, Top());
    }

    [Theory]
    [InlineData("1", "0", true, false)]
    [InlineData("0", "1", false, true)]
    public void ActivitiesUseRateFirstOnTheFirstPassAndRateAfter(string rateFirst, string rate, bool first, bool later)
    {
        Lobby("user isNew=0", "daybonus", "collect", "firstbuy", "quest", "interstitial", "item RateFirst=" + rateFirst, "item Rate=" + rate);
        Assert.Equal(first, Top() == "ActiveInfoBox");
        if (first)
        {
            TestGame.Run("key Escape", "wait 1");
        }
        Assert.Null(Top());
        // Resets the activity index and starts the display again to force a second pass, which
        // uses Rate instead of RateFirst.
        Db.m_SettingDB.V_ShowActiveIndex = 0;
        View.StartShowActive();
        Assert.Equal(later, Top() == "ActiveInfoBox");
    }

    [Theory]
    [InlineData("0", "QuestAlert_MegaWin")]
    [InlineData("7", "QuestBonus_FreeSpinWin")]
    public void ADoneQuestShowsItsBonusOnlyWhenItHasOne(string bonus, string top)
    {
        Lobby("user isNew=0", "daybonus", "collect", "firstbuy", "activity", "quest Target_2=0", "quest Status_FreeSpinWin=2", "quest Bonus_FreeSpinWin=" + bonus);
        Assert.Equal(top, Top());
    }

    [Theory]
    [InlineData(10, "BackToLobbyAd")]
    [InlineData(7, null)]
    public void BackInTheLobbyTheAdShowsOnEveryFifthEntry(int entries, string top)
    {
        Data("user isNew=0", "daybonus", "collect", "firstbuy", "activity", "quest");
        TestGame.Boot();
        TestGame.Ctrl.m_PhoneHelper.HasCheckAd = true;
        // With 10 entries the ad shows (10 is a multiple of 5); with 7 it does not.
        TestGame.Ctrl.m_PhoneHelper.HasEnterGame = entries;
        TestGame.Run("wait 1");
        SceneManager.LoadScene("Scence");
        TestGame.Run("wait 3");
        Assert.Equal(top, Top());
    }

    [Fact]
    public void ButtonsGiveGoldOpenTheirAlertsAndQuit()
    {
        Lobby(NoPopUps);
        TestGame.Run("click ScenceView OnClickGetMoreGold");
        // The button adds 2000 to the starting 50000 gold.
        Assert.Equal(52000, Db.m_LvDB.V_GetNowPoint);
        foreach (string[] button in new[] { new[] { "OnClickAbout", "ContactUs" }, new[] { "OnClickRank", "Top100" }, new[] { "OnClickOpenVip", "VipShowInfo" } })
        {
            TestGame.Run("click ScenceView " + button[0]);
            Assert.Equal(button[1], Top());
            TestGame.Run("key Escape");
        }
        // Captured before quitting; afterwards the engine's == makes the destroyed object equal
        // null.
        GameObject center = View.Center;
        TestGame.Run("click ScenceView OnClickQuit");
        Assert.True(Application.HasQuit);
        Assert.True(center == null);
    }

    [Fact]
    public void TheLobbyActsOnItsEvents()
    {
        Lobby("user isNew=0", "daybonus", "collect", "firstbuy", "quest", "interstitial", "item RateFirst=0", "race bonus=100", "race end=3");
        ScenceView view = View;
        Assert.Equal("EndHasBonus", Top());
        TestGame.Run("key Escape");
        Assert.Equal("EXP x2", view.ExpLabX2.text);
        // The cached file name is the uppercase hex MD5 of the UTF-8 bytes of "active/sale.png".
        string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("active/sale.png")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "active", md5)));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Go.png")));

        Data("vip level=4");
        // Fetches VIP data again from the edited server data; level 4 shows the SVip_5 card.
        Db.m_VipDB.F_GetGameDataFromServer();
        TestGame.Run("wait 1");
        Assert.Equal("SVip_5", view.SVipCard.spriteName);

        EventMgr events = TestGame.Ctrl.m_EventMgr;
        events.SendEvent(EM_GAMEEVENT.ChangeSound, "0");
        Assert.False(TestGame.Ctrl.m_SoundMgr.F_IsPlayingSoundEff(view.BGSound[0]));
        events.SendEvent(EM_GAMEEVENT.ChangeSound, "1");
        Assert.True(TestGame.Ctrl.m_SoundMgr.F_IsPlayingSoundEff(view.BGSound[0]));

        events.SendEvent(EM_GAMEEVENT.FacebookBonusEvent, "-1");
        Assert.Equal("FaceBookBonus", Top());
        TestGame.Run("key Escape");

        view.waitAnim.SetActive(true);
        Db.m_BagDB.F_GetGiftById("1001", 0);
        TestGame.Run("wait 1");
        Assert.True(view.waitAnim.activeSelf);
        Db.m_BagDB.F_GetGiftById("999", 0);
        TestGame.Run("wait 1");
        Assert.False(view.waitAnim.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData("-1", "3")]
    [InlineData("2", "2")]
    [InlineData("0", "0")]
    public void TheAvatarIsTheCachedIconTheServersIconOrTheFacebookPicture(string avatar, string shown)
    {
        // Rows: avatar -1 keeps the cached icon 3, avatar 2 takes the server's icon, and avatar 0
        // downloads the Facebook picture (512 wide) and stores 0.
        Data(NoPopUps.Concat(new[] { "user avatar=" + avatar, "user fbid=555" }).ToArray());
        TestGame.Boot();
        PlayerPrefs.SetString("PlayIconNum", "3");
        FB.SetSession(true);
        TestGame.Run("click UserLoginMgr OnClickFBLogin", "wait 1");
        SceneManager.LoadScene("Scence");
        TestGame.Run("wait 3");
        Assert.Equal(shown, PlayerPrefs.GetString("PlayIconNum"));
        Texture texture = View.HeadIcon.mainTexture;
        if (shown == "0")
        {
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerIcon", "FBIcon.png")));
            Assert.Equal(512, texture.width);
        }
        else
        {
            // Assert.Same holds because Resources.Load returns the same object for the same file.
            Assert.Same(Resources.Load("Icon/" + shown), texture);
        }
    }

    [Fact]
    public void TheLoginMusicEndsWithItsSceneAndTheLobbysPlaysAlone()
    {
        Lobby(NoPopUps);
        // Gathers every playing AudioSource across all objects; exactly one should remain, and it
        // must be playing the lobby's first background clip.
        AudioSource[] playing = GameObject.AllObjects().SelectMany(o => o.GetComponents<AudioSource>()).Where(s => s.isPlaying).ToArray();
        Assert.Same(View.BGSound[0], Assert.Single(playing).clip);
    }

    [Fact]
    public void TheLobbyTracksTheTimeSinceTheLoginScreenOpenedOnce()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console.Out is process-wide, so it is captured here and restored in finally even if the
        // run throws.
        Console.SetOut(log);
        try
        {
            Lobby(NoPopUps);
            SceneManager.LoadScene("Scence");
            TestGame.Run("wait 1");
        }
        finally
        {
            Console.SetOut(console);
        }
        // A line reads "[phone] GetTimingTrackLoading <ms>", so part [2] is the time.
        // Assert.Single checks that reloading the scene did not log it again.
        string[] tracked = log.ToString().Split('\n').Where(l => l.StartsWith("[phone] GetTimingTrackLoading ")).ToArray();
        Assert.InRange(long.Parse(Assert.Single(tracked).Split(' ')[2]), 0, 60000);
    }

    [Fact]
    public void TheBackKeyClosesTheOpenAlertElseAsksToQuit()
    {
        Lobby(NoPopUps);
        // About opens ContactUs and the first Escape closes it; with nothing open, the next Escape
        // brings up QuitConfirm.
        TestGame.Run("click ScenceView OnClickAbout", "key Escape");
        Assert.Null(Top());
        TestGame.Run("key Escape");
        Assert.Equal("QuitConfirm", Top());
    }
}
