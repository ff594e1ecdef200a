using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes by build index, opens scene 0 and reads the player's commands
/// from standard input until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EngineHost.Start(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Commands.Run(line))
                    return;
            }
            catch (Exception e)
            {
                EngineHost.Write("Command failed: " + e.Message);
            }
        }
        EngineHost.Quit();
    }
}
