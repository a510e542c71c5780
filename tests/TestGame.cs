using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with persistent data of its own, and runs commands.
/// </summary>
public static class TestGame
{
    /// <summary>
    /// A new player: empty persistent data, then the "Login" scene.
    /// </summary>
    public static void Boot()
    {
        // On a two-core machine a server reply can wait half a second for a pool thread.
        System.Threading.ThreadPool.SetMinThreads(16, 16);
        string path = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("SLOTS_PERSISTENT_PATH", path);
        Game.Boot();
    }

    /// <summary>
    /// Starts again on the same persistent data, as a returning player.
    /// </summary>
    public static void Restart()
    {
        PlayerPrefs.Save();
        Game.Boot();
    }

    public static string Run(params string[] commands)
    {
        string output = string.Empty;
        foreach (string command in commands)
        {
            output += Game.Exec(command);
        }
        return output;
    }

    public static ControlMgr Ctrl
    {
        get { return ControlMgr.V_Instance; }
    }
}
