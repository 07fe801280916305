// The host's part, not the game's: runs the frames and feeds them a player's input, as Unity would,
// and tells what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Player
{
    // Each command is followed by frames up to a second of game time.
    const int framesPerCommand = 30;
    const float swipeLength = 100f;

    public static void Start(string scene = "MainMenu", int width = 960, int height = 640)
    {
        Host.Reset();
        Host.SetScreen(width, height);
        Host.SceneBuilder = Scenes.Build;
        Host.LoadScene(scene);
        Frames(framesPerCommand);
    }

    // up, down, left, right (a swipe through the middle of the screen), click NAME (a GUI button by
    // its texture's name, a clickable object by its name; no name: the middle of the screen) or
    // wait SECONDS. Returns what went wrong, or null.
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f);
        switch (words[0])
        {
            case "up": return Drag(middle, middle + new Vector3(0f, swipeLength));
            case "down": return Drag(middle, middle - new Vector3(0f, swipeLength));
            case "left": return Drag(middle, middle - new Vector3(swipeLength, 0f));
            case "right": return Drag(middle, middle + new Vector3(swipeLength, 0f));
            case "click":
                if (words.Length == 1) return Drag(middle, middle);
                Vector3? point = Find(words[1]);
                return point == null ? "nothing to click called " + words[1] : Drag(point.Value, point.Value);
            case "wait":
                if (words.Length == 1 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    return "wait how many seconds?";
                Frames((int)Math.Round(seconds / Host.FrameStep));
                return null;
        }
        return "commands: up, down, left, right, click NAME, wait SECONDS";
    }

    static string Drag(Vector3 from, Vector3 to)
    {
        Host.Mouse(from, true, false);
        Host.Frame();
        Host.Mouse(to, false, true);
        Host.Frame();
        Frames(framesPerCommand - 2);
        return null;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Host.Quitting; i++) Host.Frame();
    }

    static Vector3? Find(string name)
    {
        foreach (GuiNote note in Host.Gui)
            if (note.Kind == "button" && note.Text == name)
                return new Vector3(note.Rect.x + note.Rect.width / 2f, Screen.height - note.Rect.y - note.Rect.height / 2f);
        foreach (GameObject go in Host.Objects)
            if ((go.name == name || go.name == name + "(Clone)") && go.GetComponent<BoxCollider>() != null)
                return Camera.main.WorldToScreenPoint(go.transform.position);
        return null;
    }

    public static string Describe()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("scene: " + Application.loadedLevelName);
        foreach (string kind in new[] { "label", "button", "texture" })
        {
            List<string> drawn = Drawn(kind);
            if (drawn.Count > 0) text.AppendLine(kind + "s: " + string.Join(" | ", drawn));
        }
        Logic logic = Find<Logic>();
        List<string> visible = new List<string>(), clickable = new List<string>();
        foreach (GameObject go in Host.Objects)
        {
            bool shown = go.renderer != null && go.renderer.enabled;
            if (go.GetComponent<BoxCollider>() != null && (shown || go.renderer == null)) clickable.Add(go.name);
            if (!shown || logic != null && OnBoard(go, logic)) continue;
            TextMesh mesh = go.GetComponent<TextMesh>();
            visible.Add(go.name + " [" + go.renderer.material.mainTexture?.name + "]" + (mesh != null ? " \"" + mesh.text + "\"" : ""));
        }
        text.AppendLine("objects: " + string.Join(" | ", visible));
        if (clickable.Count > 0) text.AppendLine("clickable: " + string.Join(", ", clickable));
        foreach (SoundNote sound in Host.Sounds)
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} volume {1} pitch {2:0.##}", sound.Clip, sound.Volume, sound.Pitch));
        Host.Sounds.Clear();
        Tools tools = Find<Tools>();
        if (tools != null && tools.audio.clip != null)
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "music: {0} volume {1}", tools.audio.clip.name, tools.audio.volume));
        foreach (string url in Host.OpenedUrls) text.AppendLine("opened: " + url);
        Host.OpenedUrls.Clear();
        if (logic != null && logic.createdLand != null) text.Append(Board(logic));
        return text.ToString();
    }

    // What the last frame's OnGUI drew of that kind (label, button, texture), in order.
    public static List<string> Drawn(string kind)
    {
        List<string> drawn = new List<string>();
        foreach (GuiNote note in Host.Gui)
            if (note.Kind == kind) drawn.Add(note.Text);
        return drawn;
    }

    // The first live component of that type in the scene.
    public static T Find<T>() where T : Component
    {
        foreach (GameObject go in Host.Objects)
            if (go.GetComponent<T>() != null) return go.GetComponent<T>();
        return null;
    }

    // Tiles and the block are shown on the board instead.
    static bool OnBoard(GameObject go, Logic logic)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t == logic.transform || t.gameObject == logic.createdHero) return true;
        return false;
    }

    // One character a cell: @ block, . hole, # floor, S start, F finish, * star, o star taken,
    // g glass, Y yellow button, = yellow bridge, G green button, ~ blue bridge, T teleport.
    static string Board(Logic logic)
    {
        StringBuilder board = new StringBuilder();
        board.AppendLine("block: " + logic.currentHeroStand + (logic.GameWin ? ", level won" : ""));
        int x = logic.currentHeroX, y = logic.currentHeroY;
        List<string> block = new List<string> { x + "," + y };
        if (logic.currentHeroStand != HeroStand.XRotated) block.Add(x + "," + (y + 1));
        if (logic.currentHeroStand != HeroStand.Stand) block.Add((x - 1) + "," + y);
        if (logic.currentHeroStand == HeroStand.Flat) block.Add((x - 1) + "," + (y + 1));
        int[,] data = logic.linkLevelsData.landData[logic.currentLevel];
        for (int i = 0; i < logic.longX; i++)
        {
            for (int j = 0; j < logic.longY; j++)
            {
                GameObject cell = logic.createdLand[i, j];
                char c = '.';
                if (block.Contains(i + "," + j)) c = '@';
                else if (cell == null) c = '.';
                else if (cell.name.StartsWith("landG")) c = '=';
                else if (cell.name.StartsWith("landB")) c = '~';
                else if (Math.Abs(data[i, j]) == 2) c = 'S';
                else if (Math.Abs(data[i, j]) == 3) c = 'F';
                else if (cell.name.StartsWith("land")) c = '#';
                else c = "*oYTGg"[Array.IndexOf("Star StarOff YB YT GB GS".Split(' '), cell.name)];
                board.Append(c);
            }
            board.AppendLine();
        }
        return board.ToString();
    }
}
