using System;

/// <summary>
/// Starts the game server stand-in and the game at the "Login" scene, then takes typed
/// commands, one a line (see Game.Exec).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Game.Boot();
        Console.WriteLine(Game.Exec("show"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Game.Exec(line);
            if (output == null)
            {
                break;
            }
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        Game.Shutdown();
    }
}
