using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in engine is one world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a test from a fresh scene and plays it through the example's input, as a player would.
static class Game
{
    public static void Start(string scene = "MainMenu", int level = 0, int width = 960, int height = 640)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("levelToLoad", level);
        Player.Start(scene, width, height);
    }

    // The Play scene at that level, its tutorial page closed.
    public static Logic Level(int level)
    {
        Start("Play", level);
        Logic logic = Find<Logic>();
        if (logic.linkMenu.menuState == MenuState.Tutorial) Do("click buttonClose");
        return logic;
    }

    public static string Solution(int level)
    {
        return System.IO.File.ReadAllLines("levels.txt")[level];
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Player.Command(command));
    }

    public static void Moves(string moves)
    {
        foreach (char move in moves) Do(move == 'U' ? "up" : move == 'D' ? "down" : move == 'L' ? "left" : "right");
    }

    public static T Find<T>() where T : Component
    {
        return Player.Find<T>();
    }

    public static List<string> Drawn(string kind)
    {
        return Player.Drawn(kind);
    }

    public static GameObject Object(string name)
    {
        foreach (GameObject go in Host.Objects)
            if (go.name == name || go.name == name + "(Clone)") return go;
        return null;
    }

    public static string Texture(string name)
    {
        return Object(name).renderer.material.mainTexture.name;
    }

    public static string Text(string name)
    {
        return Object(name).GetComponent<TextMesh>().text;
    }

    public static SaveLoad Saved { get { return Find<Tools>().saveload; } }
}
