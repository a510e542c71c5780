using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using GameServerStub;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: starts the server stand-in, registers the scene builders (a Unity
/// scene's objects, art blank), runs frames and carries out the typed commands.
/// </summary>
public static class Game
{
    public const float FrameTime = 1f / 30f;

    public static GameServer Server;

    /// <summary>
    /// Starts the server on the port of the game's server setting (once a process), and the
    /// game at the "Login" scene.
    /// </summary>
    public static void Boot()
    {
        if (Server == null)
        {
            Uri url = new Uri(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ServerSetting.txt")).Trim());
            Server = new GameServer();
            Server.Start(url.Port);
        }
        EngineLoop.Reset();
        SceneManager.RegisterScene("Login", LoginScene.Build);
        SceneManager.RegisterScene("Scence", LobbyScene.Build);
        SceneManager.RegisterScene("Machine", MachineScene.Build);
        SceneManager.LoadScene("Login");
        Alerts.Register();
        Frames(FrameTime);
    }

    public static void Shutdown()
    {
        if (Server != null)
        {
            Server.Stop();
            Server = null;
        }
    }

    /// <summary>
    /// Runs frames for the given game seconds. Each frame also gives the server's replies a
    /// moment to arrive.
    /// </summary>
    public static void Frames(float seconds)
    {
        int count = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame(FrameTime);
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Carries out one command; returns what it prints, or null for quit.
    /// </summary>
    public static string Exec(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        switch (words[0])
        {
            case "click":
            {
                GameObject obj = GameObject.Find(words[1]);
                if (obj == null)
                {
                    return "no active object " + words[1];
                }
                if (words.Length > 3)
                {
                    obj.SendMessage(words[2], words[3]);
                }
                else
                {
                    obj.SendMessage(words[2]);
                }
                Frames(FrameTime);
                return string.Empty;
            }
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Frames(FrameTime);
                return string.Empty;
            case "wait":
                Frames(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                return string.Empty;
            case "show":
                return Show();
            case "push":
                Firebase.Messaging.FirebaseMessaging.Deliver(line.Trim().Substring(4).Trim());
                Frames(FrameTime);
                return string.Empty;
            case "enter":
            {
                // What the machine list would do: fetch the mission's res pack when it is missing,
                // set up the machine with the mission, then open it; for a mission the lobby does
                // not list, no machine opens.
                DBMgr db = ControlMgr.V_Instance.m_DBMgr;
                ResHelper res = ControlMgr.V_Instance.m_ResHelper;
                MissionDB.MissionInfo mission = db.m_MissionDB.F_GetChapterInfoByName(words[1]);
                if (mission != null && !res.F_IsExitsResPackFile(mission.name))
                {
                    res.F_StartDownLoadResPack(mission.DownUrl, "ms2/" + mission.name + ".ab", mission.name, null);
                    for (int i = 0; i < 3000 && res.V_IsDownFile; i++)
                    {
                        Frames(FrameTime);
                    }
                }
                db.m_slotsDB.F_InitSlots(mission);
                if (mission != null)
                {
                    SceneManager.LoadScene("Machine");
                }
                Frames(FrameTime);
                return string.Empty;
            }
            case "quit":
                return null;
        }
        return "unknown command " + words[0];
    }

    /// <summary>
    /// Every active object with its label text, sprite name and slider value, then the open alerts.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("scene: " + SceneManager.ActiveSceneName);
        List<string> alerts = new List<string>();
        foreach (GameObject obj in GameObject.AllObjects())
        {
            if (!obj.activeInHierarchy)
            {
                continue;
            }
            StringBuilder entry = new StringBuilder("  " + obj.name);
            UILabel label = obj.GetComponent<UILabel>();
            if (label != null)
            {
                entry.Append(" label=\"" + label.text + "\"");
            }
            UISprite sprite = obj.GetComponent<UISprite>();
            if (sprite != null)
            {
                entry.Append(" sprite=" + sprite.spriteName);
            }
            UISlider slider = obj.GetComponent<UISlider>();
            if (slider != null)
            {
                entry.Append(" slider=" + slider.sliderValue.ToString("0.00"));
            }
            text.AppendLine(entry.ToString());
            EM_AlertStyle style;
            if (obj.transform.parent == null && Enum.TryParse(obj.name, out style))
            {
                alerts.Add(obj.name);
            }
        }
        text.Append("alerts: " + (alerts.Count > 0 ? string.Join(", ", alerts) : "none"));
        return text.ToString();
    }
}
