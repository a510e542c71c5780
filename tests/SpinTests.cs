/*
 * Drives the Buffalo slot machine end to end. Enter boots, logs in as a guest, can change the
 * mission or the res pack's SlotsConfig, opens the machine, tops up coins and registers the test
 * for four game events. Play then taps spin and steps frames until SpinEnd arrives, recording the
 * order in which reels leave and return to their resting y. Answer wraps the server's spin action
 * to overwrite attributes in its XML reply, and Dispose restores that action and shuts down a
 * server started on custom data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Spinning in the machine scene that `enter Buffalo` opens from the lobby.
/// </summary>
public class SpinTests : EventHandler, IDisposable
{
    /// <summary>
    /// The server's own spin action, kept once so Answer always wraps the real one and Dispose can
    /// put it back.
    /// </summary>
    Func<Dictionary<string, string>, string> m_Spin;

    /// <summary>
    /// Names of the registered events in arrival order; Play clears it, so it covers only the
    /// latest spin.
    /// </summary>
    List<string> m_Events = new List<string>();
    /// <summary>
    /// Play never clears the three reel lists, so a test that spins more than once must clear them
    /// itself between spins.
    /// </summary>
    List<int> m_Started = new List<int>();
    List<int> m_Landed = new List<int>();
    /// <summary>
    /// Holds the Play loop's frame index for each landing, in the same order as m_Landed.
    /// </summary>
    List<int> m_LandFrames = new List<int>();

    /// <summary>
    /// Only the four events registered in Enter reach this handler.
    /// </summary>
    void EventHandler.HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        m_Events.Add(EventId.ToString());
    }

    static SlotsMachineDB Db { get { return TestGame.Ctrl.m_DBMgr.m_slotsDB; } }
    static LvDB Lv { get { return TestGame.Ctrl.m_DBMgr.m_LvDB; } }

    /// <summary>
    /// Reels are 0-based here while the scene names them Row_1 to Row_5.
    /// </summary>
    static Slots_RowPre Strip(int reel)
    {
        return GameObject.Find("Row_" + (reel + 1)).GetComponentInChildren<Slots_RowPre>();
    }

    static string Icons(int reel)
    {
        // Joins the reel's sprite names in child order, e.g. "7,6,8", the same form as
        // F_GetSlotsRowInfo.
        return string.Join(",", Array.ConvertAll(Strip(reel).GetComponentsInChildren<UISprite>(), s => s.spriteName));
    }

    public void Dispose()
    {
        // Only the respin test sets this variable, and it shuts the game down so the next test
        // starts on the default server data.
        if (Environment.GetEnvironmentVariable("SLOTS_SERVER_DATA") != null)
        {
            Game.Shutdown();
            Environment.SetEnvironmentVariable("SLOTS_SERVER_DATA", null);
            Environment.SetEnvironmentVariable("SLOTS_LOBBY_DATA", null);
        }
        if (m_Spin != null)
        {
            Game.Server.Actions["spin"] = m_Spin;
        }
    }

    /// <summary>The server's spin replies with these "name=value" attributes, as its data could
    /// make it answer.</summary>
    void Answer(params string[] attributes)
    {
        // Always wraps the saved original, so a later Answer replaces the earlier attributes
        // instead of stacking on them.
        m_Spin = m_Spin ?? Game.Server.Actions["spin"];
        Func<Dictionary<string, string>, string> spin = m_Spin;
        // Each "name=value" rewrites name="…" in the reply, e.g. "mult=5" turns mult="0" into
        // mult="5" and "spe=" empties spe. An attribute missing from the reply is left out.
        Game.Server.Actions["spin"] = fields => attributes.Aggregate(spin(fields), (xml, a) =>
            Regex.Replace(xml, a.Split('=')[0] + "=\"[^\"]*\"", a.Split('=')[0] + "=\"" + a.Split('=')[1] + "\""));
    }

    /// <summary>Boots, logs in and enters Buffalo; with config, its res pack's SlotsConfig has
    /// these attributes too.</summary>
    void Enter(Action<MissionDB.MissionInfo> setup = null, string config = null)
    {
        TestGame.Boot();
        TestGame.Run("click UserLoginMgr OnClickGuestLogin");
        MissionDB.MissionInfo mission = null;
        // Up to 900 steps: press Escape while FacebookLogin is showing, otherwise wait, until the
        // lobby lists Buffalo.
        for (int i = 0; i < 900 && mission == null; i++)
        {
            TestGame.Run(GameObject.Find("FacebookLogin") != null ? "key Escape" : "wait 0.03");
            mission = TestGame.Ctrl.m_DBMgr.m_MissionDB.F_GetChapterInfoByName("Buffalo");
        }
        if (setup != null)
        {
            // Runs before entering, so the machine reads the changed mission values.
            setup(mission);
        }
        if (config != null)
        {
            // Zips the served Buffalo folder into the res pack path and then swaps its
            // SlotsConfig.xml for a copy whose root tag gains the extra attributes, e.g.
            // <SlotsConfig Clone="1" ….
            string pack = Path.Combine(AppContext.BaseDirectory, "ServerData", "ms2", "Buffalo");
            Directory.CreateDirectory(Path.GetDirectoryName(ResHelper.F_GetResPackPath("Buffalo")));
            ZipFile.CreateFromDirectory(pack, ResHelper.F_GetResPackPath("Buffalo"));
            using (ZipArchive zip = ZipFile.Open(ResHelper.F_GetResPackPath("Buffalo"), ZipArchiveMode.Update))
            {
                // Deleted first so the archive does not end up with two entries of the same name.
                zip.GetEntry("SlotsConfig.xml").Delete();
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("SlotsConfig.xml").Open()))
                {
                    writer.Write(File.ReadAllText(Path.Combine(pack, "SlotsConfig.xml")).Replace("<SlotsConfig ", "<SlotsConfig " + config + " "));
                }
            }
        }
        TestGame.Run("enter Buffalo");
        // Steps up to 300 frames until the machine's GameConsole exists.
        for (int i = 0; i < 300 && GameObject.Find("GameConsole") == null; i++)
        {
            Game.Frames(Game.FrameTime);
        }
        TestGame.Run("wait 1");
        // The argument is a change, not a total, so this adds a million coins and ordinary spins
        // never run short.
        Lv.F_ChangePlayerPoint(1000000);
        foreach (EM_GAMEEVENT e in new[] { EM_GAMEEVENT.slotsResultOk, EM_GAMEEVENT.SpinEnd, EM_GAMEEVENT.IconStopChangeClone, EM_GAMEEVENT.TimeBar })
        {
            TestGame.Ctrl.m_EventMgr.F_RegisterEvent(e, this);
        }
    }

    /// <summary>Taps spin (or runs the commands) and plays frames until the spin has ended, noting
    /// the order the reels leave and land in; each frame it calls onFrame.</summary>
    void Play(Action onFrame = null, params string[] commands)
    {
        m_Events.Clear();
        // With no commands, it presses and releases the spin button.
        TestGame.Run(commands.Length > 0 ? commands : new[] { "click GameConsole OnClickSpin", "click GameConsole OnClickedSpinRelease" });
        // Capped at 3000 frames so a spin that never ends fails the asserts instead of hanging the
        // test.
        for (int frame = 0; frame < 3000 && !m_Events.Contains("SpinEnd"); frame++)
        {
            Game.Frames(Game.FrameTime);
            for (int reel = 0; reel < 5; reel++)
            {
                // -184 is a strip's resting y: a reel counts as started when it first leaves it
                // and as landed when it returns.
                bool home = Strip(reel).transform.localPosition.y == -184f;
                if (!home && !m_Started.Contains(reel))
                {
                    m_Started.Add(reel);
                }
                else if (home && m_Started.Contains(reel) && !m_Landed.Contains(reel))
                {
                    m_Landed.Add(reel);
                    m_LandFrames.Add(frame);
                }
            }
            if (onFrame != null)
            {
                onFrame();
            }
        }
        // The extra second lets any follow-up after SpinEnd run before the asserts.
        TestGame.Run("wait 1");
    }

    [Fact]
    public void ASpinRunsTheReelsInTurnStopsThemOnTheBoardAndCreditsTheWin()
    {
        Enter();
        long coins = Lv.V_GetNowPoint;
        Play();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, m_Started);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, m_Landed);
        Assert.Equal(new[] { "slotsResultOk", "TimeBar", "SpinEnd" }, m_Events);
        for (int reel = 0; reel < 5; reel++)
        {
            Assert.Equal(Db.F_GetSlotsRowInfo(reel), Icons(reel));
        }
        // Coins after the spin are the starting coins minus the spin's cost plus its win.
        Assert.Equal(coins - Db.V_PlayCost + Db.V_LastWin, Lv.V_GetNowPoint);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AForcedWinBuildsTheBoardFromItsLineAndTheScatterWinsFreeSpins()
    {
        Enter();
        // The admin value forces a win of icon 9 and is emptied once the spin uses it.
        TestGame.Ctrl.m_PhoneHelper.AdminTestValue = "9";
        Play();
        Assert.Equal(string.Empty, TestGame.Ctrl.m_PhoneHelper.AdminTestValue);
        Assert.Equal(new[] { 1, 9, 5 }, new[] { Db.F_GetLineIdByIndex(0), Db.F_GetWinIconIdByLine(0), Db.F_GetWinIconNumByLine(0) });
        Assert.Equal((Db.m_selMult * 200).ToString(), Db.F_GetLineBonusByIndex(0));
        Assert.Equal(TestGame.Ctrl.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(1), Db.F_GetLineIdListByIndex(0));
        foreach (string cell in Db.F_GetLineIdListByIndex(0).Split(','))
        {
            // Every cell on that line must show icon 9 or 11.
            Assert.Contains(Db.F_GetIconByIndex(int.Parse(cell)), new[] { "9", "11" });
        }
        // At least the line's bonus, since other lines may add to the win.
        Assert.True(Db.V_LastWin >= Db.m_selMult * 200);

        // A forced 13 spreads that icon over the underscore-separated positions of the special
        // win, which awards 10 free spins.
        TestGame.Ctrl.m_PhoneHelper.AdminTestValue = "13";
        Play();
        Assert.Equal(13, Db.F_GetSpeWinIconIdByIndex(0));
        foreach (string cell in Db.F_GetSpeWinIconPosByIndex(0).Split('_'))
        {
            Assert.Equal("13", Db.F_GetIconByIndex(int.Parse(cell)));
        }
        Assert.Equal(10, Db.V_FreeSpinNum);
        Assert.True(Db.V_IsNewFreeSpin);
        Assert.Equal(EM_RewardStyle.freeSpinReward, Db.V_RewardStyle);
    }

    [Fact]
    public void TheLastFreeSpinIsFreeAndEndsTheRound()
    {
        // One free spin left of five, so this spin is the last of the round.
        Enter(mission => { mission.FreeTime = 1; mission.FreeAll = 5; });
        long coins = Lv.V_GetNowPoint;
        TestGame.Ctrl.m_PhoneHelper.AdminTestValue = "1";
        Play();
        // No cost is taken, so coins rise by exactly the win.
        Assert.Equal(coins + Db.V_LastWin, Lv.V_GetNowPoint);
        Assert.Equal(0, Db.V_FreeSpinNum);
        Assert.True(Db.V_SpinInFreeSpin);
        Assert.False(Db.V_InFreeSpin);
        Assert.Equal(5, Db.V_EndFreeAllNum);
    }

    [Fact]
    public void AtSpinEndTheRoundsEndAndAMultiplierOpenTheirPopUpsOnce()
    {
        Enter(mission => { mission.FreeTime = 1; mission.FreeAll = 5; }, "FreeSpinResNameEffOnce=\"3\"");
        // The first spin ends a free round with a multiplier; the second repeats the round end
        // without one, and no pop-up may open again.
        Answer("mult=5", "free=0", "spe=");
        Play();
        Assert.NotNull(GameObject.Find("FreeSpinEnd"));
        Assert.Equal("FreeBet", TestGame.Ctrl.m_AlertMgr.V_TopAlert.name);
        TestGame.Run("click FreeBet OnClickClose", "click FreeSpinEnd OnClickBack");
        Answer("mult=0", "free=0", "spe=");
        Play();
        Assert.False(TestGame.Ctrl.m_AlertMgr.F_IsHasAlert());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ShortOfCoinsTheReelsStayAndTheSpinEnds()
    {
        Enter();
        // Subtracts the whole balance, leaving exactly zero coins.
        Lv.F_ChangePlayerPoint(-Lv.V_GetNowPoint);
        Play();
        Assert.Empty(m_Started);
        // Here SpinEnd arrives before slotsResultOk, and no reel leaves its rest.
        Assert.Equal(new[] { "SpinEnd", "slotsResultOk" }, m_Events);
        Assert.True(Db.V_NotEnoughMoney);
        Assert.Equal(0, Lv.V_GetNowPoint);
    }

    [Fact]
    public void AMissionTheLobbyListsInRespinHoldsItsReelsUntilItsRoundEnds()
    {
        // The server on data whose spins start rounds of three respins; the lobby lists Buffalo in
        // its round, holding reels 1 and 3.
        string data = Path.Combine(Path.GetTempPath(), "slots-data-" + Guid.NewGuid().ToString("N"));
        // Copies every served data file into a fresh temp folder and edits one tab-delimited field
        // of spin.txt there.
        string served = Path.Combine(AppContext.BaseDirectory, "ServerData");
        foreach (string file in Directory.GetFiles(served, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(served, data)));
            File.Copy(file, file.Replace(served, data));
        }
        File.WriteAllText(Path.Combine(data, "spin.txt"), File.ReadAllText(Path.Combine(served, "spin.txt")).Replace("\t5,3\t", "\t100,3\t"));
        // Shut down first so the next Boot starts the server on the copied folder.
        Game.Shutdown();
        Environment.SetEnvironmentVariable("SLOTS_SERVER_DATA", data);
        LobbyTests.Data("mission IfRespin=1", "mission RespinAnim=0:0,1,2|2:6,7,8");
        Enter();
        List<string> spins = new List<string>();
        for (int spin = 0; spin < 4; spin++)
        {
            m_Started.Clear();
            m_Landed.Clear();
            // The reply is in by the first frame, as from a server that answers at once, while the
            // reels are still starting.
            GameObject.Find("GameConsole").SendMessage("OnClickSpin");
            GameObject.Find("GameConsole").SendMessage("OnClickedSpinRelease");
            // The 300 ms sleep lets the reply arrive on its pool thread before the first frame;
            // Play gets "wait 0" so it does not tap spin a second time.
            System.Threading.Thread.Sleep(300);
            Play(null, "wait 0");
            // Every reel that left must also have landed.
            Assert.Equal(m_Started, m_Landed);
            // Reels 0 and 2 are the held ones, so "held" means neither of them moved, e.g. "1
            // held" for a respin count of 1 with both staying.
            spins.Add(Db.V_RespinNum + (m_Started.Contains(0) || m_Started.Contains(2) ? " ran" : " held"));
        }
        Assert.Equal(new[] { "1 ran", "1 held", "-1 held", "2 ran" }, spins);
        // Only the last spin's events remain, as Play clears the list each time.
        Assert.Single(m_Events.FindAll(e => e == "SpinEnd"));
    }

    [Fact]
    public void ReelEventsHideShowAndChangeIcons()
    {
        Enter();
        UISprite[] reel1 = Strip(1).GetComponentsInChildren<UISprite>();
        EventMgr events = TestGame.Ctrl.m_EventMgr;
        // Cells are numbered reel by reel, three to a reel, so cells 3, 4 and 5 are reel 1's top,
        // middle and bottom.
        events.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, "4");
        Assert.False(reel1[1].gameObject.activeSelf);
        events.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, null);
        Assert.True(reel1[1].gameObject.activeSelf);
        events.SendEvent(EM_GAMEEVENT.ChangeIconPic, "3", "7");
        events.SendEvent(EM_GAMEEVENT.ChangeIconPicAlpha, "5", "8");
        // Set between the two alpha events, so only cell 4 takes the 0.5 alpha.
        Db.V_SpecShowTransparent = 0.5f;
        events.SendEvent(EM_GAMEEVENT.ChangeIconPicAlpha, "4", "6");
        events.SendEvent(EM_GAMEEVENT.PropWildAnim, "0", "9");
        events.SendEvent(EM_GAMEEVENT.PropWildAnim, "2", "14");
        Assert.Equal("7,6,8", Icons(1));
        Assert.Equal(0.5f, reel1[1].alpha);
        Assert.Equal("11_2", Strip(4).GetComponentsInChildren<UISprite>()[2].spriteName);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ATapDuringASpinLandsTheRestOfTheReelsAtOnceAndPostsNoSecondSpin()
    {
        Enter();
        int posts = 0;
        // Saved in m_Spin so Dispose restores the server's action after it is wrapped.
        Func<Dictionary<string, string>, string> spin = m_Spin = Game.Server.Actions["spin"];
        // Counts only spin posts whose fields carry a test key.
        Game.Server.Actions["spin"] = fields => { posts += fields.ContainsKey("test") ? 1 : 0; return spin(fields); };
        int frame = 0;
        int stopFrame = -1;
        Play(() =>
        {
            // The second tap goes in only once the result is in and all five reels are moving.
            if (stopFrame < 0 && m_Events.Contains("slotsResultOk") && m_Started.Count == 5)
            {
                stopFrame = frame;
                TestGame.Run("click GameConsole OnClickSpin", "click GameConsole OnClickedSpinRelease");
            }
            frame++;
        });
        // Only a reel already landing at the stop takes its time (0.6 s); a normal stop takes 1.5 s.
        Assert.Equal(5, m_Landed.Count);
        // The last reel must land within 20 frames of the stop tap.
        Assert.InRange(m_LandFrames[4] - stopFrame, 0, 20);
        Assert.Single(m_Events.FindAll(e => e == "SpinEnd"));
        Assert.Equal(1, posts);
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(4, 4)]
    public void TheCloneCarriesAReelsIconOntoTheNextReel(int reel, int changed)
    {
        // Turns the clone on in SlotsConfig; the reply names the cloned reel and icon 7.
        Enter(null, "Clone=\"1\"");
        Answer("clone=" + reel + ":7");
        Play();
        Assert.Contains("IconStopChangeClone", m_Events);
        Assert.Single(m_Events.FindAll(e => e == "SpinEnd"));
        // Reel 1's clone fills reel 2 with 7s, while the last reel, 4, has no next reel and
        // changes itself.
        Assert.Equal("7,7,7", Icons(changed));
        Assert.Null(GameObject.Find("Clone_" + reel));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheSpeedUpFlashesAnIconAndShowsOverItsReelUntilTheRoundEnds()
    {
        // Speed-up settings added to SlotsConfig; the reply marks icon 5 to flash.
        Enter(null, "SpeedUpAnimName=\"SpeedUp\" SpeedUpReelJiaSuRow=\"3\" SpeedUpReelShanRow=\"1\"");
        Answer("shan=5");
        List<string> seen = new List<string>();
        Play(() =>
        {
            GameObject flash = GameObject.Find("speedUp5");
            if (flash != null && !seen.Contains("speedUp5"))
            {
                seen.Add("speedUp5");
                // Checked only the first frame the flash appears.
                Assert.Equal(new Vector3(-184, 184, -10), flash.transform.localPosition);
            }
            if (GameObject.Find("speedUpLine1") != null)
            {
                seen.Add("speedUpLine1");
                // Ending the free round must remove the line overlay at once, within the same
                // frame.
                TestGame.Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpin, "1");
                Assert.Null(GameObject.Find("speedUpLine1"));
            }
        });
        Assert.Equal(new[] { "speedUp5", "speedUpLine1" }, seen);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AMiddleBigIconShowsBeforeTheReelsLand()
    {
        Enter(null, "MiddleBigIcon=\"1\"");
        // The reply's big icon 9 must show at full alpha on SlotsReward.
        Answer("big=9");
        UISprite reward = GameObject.Find("SlotsReward").GetComponent<UISprite>();
        int shownAt = -1;
        Play(() =>
        {
            if (shownAt < 0 && reward.alpha == 1f && reward.spriteName == "9")
            {
                shownAt = m_Landed.Count;
            }
        });
        // Zero landed reels means it showed before any reel stopped.
        Assert.Equal(0, shownAt);
        Assert.Equal(5, m_Landed.Count);
        Assert.Single(m_Events.FindAll(e => e == "SpinEnd"));
    }

    [Fact]
    public void EnteringAMissionTheLobbyDoesNotListOpensNoMachine()
    {
        TestGame.Boot();
        // Entering an unlisted mission from the login screen stays on Login.
        TestGame.Run("enter NoSuchMachine", "wait 1");
        Assert.Equal("Login", UnityEngine.SceneManagement.SceneManager.ActiveSceneName);
        Assert.Empty(EngineLoop.Exceptions);
        Enter();
        // Inside the machine, an unlisted name keeps Buffalo and its console.
        TestGame.Run("enter Nope", "wait 1");
        Assert.Equal("Buffalo", Db.V_NowMission.name);
        Assert.NotNull(GameObject.Find("GameConsole"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AdminTestShowsItsEntriesForcesTestSpinsAndSetsReelSpeeds()
    {
        Enter();
        MissionDB.MissionInfo mission = Db.V_NowMission;
        // Each AdminTest entry is underscore-separated: field 1 is its label and field 2 the icon
        // its test spin forces.
        Assert.Equal(mission.AdminTest[0].Split('_')[1], GameObject.Find("Test1").GetComponentInChildren<UILabel>().text);
        TestGame.Run("click AdminTest OnClickShow", "wait 1");
        // Showing moves the panel to the origin, and a test spin moves it away again.
        Assert.Equal(Vector3.zero, GameObject.Find("AdminTest").transform.localPosition);
        Play(null, "click AdminTest OnClickTest1");
        Assert.Equal(int.Parse(mission.AdminTest[0].Split('_')[2]), Db.F_GetWinIconIdByLine(0));
        Assert.NotEqual(Vector3.zero, GameObject.Find("AdminTest").transform.localPosition);

        // Four comma-separated numbers set reel speed, speed-up speed, slow-down speed and stop
        // delay, in that order.
        GameObject.Find("SpeedInput").GetComponent<UIInput>().text = "20,8,4,0.5";
        TestGame.Run("click AdminTest OnClickTestSpeed");
        Assert.Equal(new[] { 20f, 8f, 4f, 0.5f }, new[] { Db.RowSpeed, Db.RowUpSpeed, Db.RowSlowSpeed, Db.RowStopDelayTime });
        // Text that is not a number throws a FormatException, which EngineLoop records as the only
        // exception.
        GameObject.Find("SpeedInput").GetComponent<UIInput>().text = "fast";
        TestGame.Run("click AdminTest OnClickTestSpeed");
        Assert.IsType<FormatException>(Assert.Single(EngineLoop.Exceptions));
    }
}
