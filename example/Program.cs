// The host's part, not the game's: starts the game at MainMenu and plays the commands typed on
// standard input until it ends or the game quits, printing after each what a player would see.
// Options: a screen size such as 1136x640 (960x640 by default), and lite for the lite build.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int width = 960, height = 640;
        foreach (string arg in args)
        {
            string[] size = arg.Split('x');
            if (arg == "lite") Scenes.LiteVersion = true;
            else if (size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h))
            {
                width = w;
                height = h;
            }
        }
        Player.Start("MainMenu", width, height);
        Console.Write(Player.Describe());
        string line;
        while (!Host.Quitting && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            string error = Player.Command(line);
            Console.Write(error != null ? error + Environment.NewLine : Player.Describe());
        }
        if (Host.Quitting) Console.WriteLine("the game quit");
    }
}
