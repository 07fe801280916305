// The host's part, not the game's: builds each scene under the name the game loads it by, as Unity
// would load it, with the prefabs its scripts instantiate. The art and sound are blank placeholders,
// named after the field that holds them.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder makes a scene's camera, objects and components and wires their fields together.
/// Player.Start hands Build to Host as SceneBuilder, so it runs on each scene load.
/// </summary>
public static class Scenes
{
    // The lite build shows the main menu's buy button.
    public static bool LiteVersion;

    /// <summary>
    /// A name with no case builds nothing, leaving the scene empty.
    /// </summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "MainMenu": MainMenu(); break;
            case "Play": Play(); break;
            case "LevelSelect": LevelSelect(); break;
            case "EpisodeEnd": EpisodeEnd(); break;
            case "AchievementMenu": AchievementMenu(); break;
        }
    }

    static void MainMenu()
    {
        // Each scene makes its camera first; clicks on objects become rays through Camera.main.
        MainCamera(0f, 0f);
        // At z 10 the background lies behind everything at z 0, on the far side from the camera at
        // z -10.
        GameObject background = Show(Make("Background", 0f, 0f, 10f));
        InGameMenu menu = Menu(MenuScene.MainMenu);
        menu.buttonPlay = Clickable(Show(Make("Play", 0f, 1.5f)), 3f, 1.2f);
        menu.buttonSelect = Clickable(Show(Make("Select", 0f, 0f)), 3f, 1.2f);
        menu.buttonInstructions = Clickable(Show(Make("Instructions", -3f, -2f)), 2.5f, 1.2f);
        menu.buttonAchievements = Clickable(Show(Make("Achievements", 3f, -2f)), 2.5f, 1.2f);
        // The resizer picks one of the three scales. At 10 units tall the background fills the
        // view height of an orthographic size 5 camera. The widths 13.3, 15 and 17.8 are 10 times
        // 4/3, 3/2 and 16/9.
        AspectRatioResizer resizer = Make("AspectRatioResizer", 0f, 0f).AddComponent<AspectRatioResizer>();
        resizer.elements = new ResizeElement[] { new ResizeElement {
            gameElement = background,
            scale4x3 = new Vector3(13.3f, 10f, 1f),
            scale3x2 = new Vector3(15f, 10f, 1f),
            scale16x9 = new Vector3(17.8f, 10f, 1f) } };
    }

    static void Play()
    {
        // The camera sits at y 9, so the level is built around that height: background at y 9,
        // Logic at y 8, the hippo and level name above.
        MainCamera(0f, 9f);
        GameObject background = Show(Make("Background", 0f, 9f, 10f));
        LevelsData data = Make("LevelsData", 0f, 0f).AddComponent<LevelsData>();
        data.Backgroungs = Backgrounds(5);
        // Art runs before the tiles so logic.florStarOn already holds a placeholder when the star
        // tile takes it. With null, Show would name the tile's texture after the tile itself.
        Logic logic = Art(Make("Logic", 0f, 8f).AddComponent<Logic>());
        logic.linkLevelsData = data;
        logic.bgPlane = background;
        logic.prefabLandBlock = Tile("Land", null);
        logic.prefabLandBlockStar = Tile("LandStar", logic.florStarOn);
        logic.prefabLandBlockStart = Tile("LandStart", null);
        logic.prefabLandBlockFinish = Tile("LandFinish", null);
        logic.prefabLandBlockYellowButton = Tile("YellowButton", null);
        logic.prefabLandBlockYellowBridge = Tile("YellowBridge", null);
        logic.prefabLandBlockYellowTeleport = Tile("Teleport", null);
        logic.prefabLandBlockGreenButton = Tile("GreenButton", null);
        logic.prefabLandBlockGreenBridge = Tile("BlueBridge", null);
        logic.prefabLandGlass = Tile("Glass", null);
        GameObject hero = Make("Hero", 0f, 0f);
        // HeroMesh is a child of Hero at z -0.5, textured with the heroStand placeholder that Art
        // filled in.
        Show(Make("HeroMesh", 0f, 0f, -0.5f, hero), logic.heroStand);
        logic.prefabHero = Prefab(hero);
        logic.prefabStarsBoom = Prefab(Make("StarBoom", 0f, 0f));
        logic.prefabLevelWinMenu = WinBubble();

        // Menu and Logic are linked both ways, each through a field on the other.
        InGameMenu menu = Menu(MenuScene.InGame);
        menu.linkLogic = logic;
        logic.linkMenu = menu;

        GameObject hippoObject = Make("Hippo", 5f, 12f, -1f);
        HippoComment hippo = hippoObject.AddComponent<HippoComment>();
        hippo.timeOn = 4f;
        hippo.linkLogic = logic;
        // Twelve pictures, one per achievement slot, matching the twelve entries of
        // SaveLoad.Achievements.
        hippo.Achivements = Blanks<Texture2D>("Achivements", 12);
        // The face gets three frames, HippoFace0 to HippoFace2; TexAnimation shows them only after
        // PlayAnimation is called.
        Show(Make("HippoFace", 5f, 12f, -1f, hippoObject)).AddComponent<TexAnimation>().frames = Blanks<Texture>("HippoFace", 3);
        hippo.speakplane1 = Show(Make("Bubble", 3.5f, 13f, -1.1f, hippoObject));
        hippo.speakplane2 = Show(Make("BubbleTail", 4.3f, 12.5f, -1.1f, hippoObject));
        hippo.txtGO = Text("Say", 3.5f, 13f, "", hippoObject);
        hippo.goAchivements = Show(Make("AchievementPicture", 3.5f, 13.6f, -1.2f, hippoObject));
        logic.hippoComment = hippo;

        GameObject levelName = Text("LevelName", 0f, 13.3f, "", null);
        // Hidden at first; LevelNameObj.ActivateInOut fills in the level's name and shows it, and
        // its Update hides it again after showTime.
        levelName.renderer.enabled = false;
        logic.levelName = levelName.AddComponent<LevelNameObj>();
        logic.levelName.linkLogic = logic;
    }

    // The win bubble: five stars, the gum ball, the level and score texts and three 3D buttons.
    static GameObject WinBubble()
    {
        GameObject bubble = Clickable(Show(Make("WinBubble", 0f, 0f)), 4f, 4f);
        GameWin win = Art(bubble.AddComponent<GameWin>());
        GameObject[] stars = new GameObject[5];
        // Stars sit 0.8 apart and centred: x = -1.6, -0.8, 0, 0.8, 1.6 for i = 0 to 4.
        for (int i = 0; i < stars.Length; i++) stars[i] = Show(Make("Star" + (i + 1), -1.6f + 0.8f * i, 1f, -0.1f, bubble));
        win.Star1 = stars[0];
        win.Star2 = stars[1];
        win.Star3 = stars[2];
        win.Star4 = stars[3];
        win.Star5 = stars[4];
        win.GumBall = Show(Make("GumBall", 0f, 0f, -0.05f, bubble));
        // The buttons at z -0.2 lie in front of the gum ball at -0.05 and the bubble at 0, toward
        // the camera.
        win.RestartButton = Clickable(Show(Make("RestartButton", -1f, -1.5f, -0.2f, bubble)), 1f, 0.8f);
        win.MenuButton = Clickable(Show(Make("MenuButton", 1f, -1.5f, -0.2f, bubble)), 1f, 0.8f);
        win.MenuButtonGameCenterTable = Clickable(Show(Make("MenuButtonGameCenterTable", 0f, -1.5f, -0.2f, bubble)), 0.8f, 0.8f);
        win.levelNum = Text("levelNum", 0f, 1.8f, "", bubble).GetComponent<TextMesh>();
        win.levelScore = Text("levelScore", 0f, -0.6f, "", bubble).GetComponent<TextMesh>();
        win.boomStars = Prefab(Make("BoomStars", 0f, 0f));
        win.boomGumprefab = Prefab(Make("BoomGum", 0f, 0f));
        return Prefab(bubble);
    }

    static void LevelSelect()
    {
        MainCamera(0f, 0f);
        // Starts OFF; LogicLevelSelect.Start then switches it to EpisodeSelect.
        InGameMenu menu = Menu(MenuScene.OFF);
        LogicLevelSelect select = Make("LevelSelect", 0f, 0f).AddComponent<LogicLevelSelect>();
        select.linkMenu = menu;
        menu.linkLogicLevelSelect = select;
        select.episodes = new GameObject[4];
        // Four episode buttons, 3 apart: x = -4.5, -1.5, 1.5, 4.5.
        for (int i = 0; i < select.episodes.Length; i++)
            select.episodes[i] = Clickable(Show(Make("Episode" + (i + 1), -4.5f + 3f * i, 3f)), 2.5f, 1.5f);
        select.levels = new GameObject[SaveLoad.levelsInEpisode];
        for (int i = 0; i < select.levels.Length; i++)
            select.levels[i] = Clickable(Text("Level" + (i + 1), -4f + 2f * (i % 5), 1.2f - 1.1f * (i / 5), "", null), 1.6f, 0.9f);
    }

    static void EpisodeEnd()
    {
        MainCamera(0f, 0f);
        Menu(MenuScene.OFF);
        GameObject background = Show(Make("Background", 0f, 0f, 10f));
        EpisodeComplete end = Make("EpisodeEnd", 0f, 0f).AddComponent<EpisodeComplete>();
        end.boomStar = Prefab(Make("BoomStar", 0f, 0f));
        end.gumBuble = Show(Make("GumBubble", 0f, 0f, 1f)).transform;
        end.Backgroungs = Backgrounds(4);
        end.bgrender = background.renderer;
        end.episodeTXT = Text("EpisodeText", 0f, 3f, "", null).GetComponent<TextMesh>();
        end.starsCount = Text("StarsCount", 0f, 0f, "", null).GetComponent<TextMesh>();
        end.scoreCount = Text("ScoreCount", 0f, -2f, "", null).GetComponent<TextMesh>();
    }

    static void AchievementMenu()
    {
        MainCamera(0f, 0f);
        Menu(MenuScene.Achievements);
        AchievementMenu achievements = Make("AchievementMenu", 0f, 0f).AddComponent<AchievementMenu>();
        achievements.goAchievemets = new GameObject[12];
        for (int i = 0; i < achievements.goAchievemets.Length; i++)
        {
            // Four columns by three rows. For i = 5, x = -4.5 + 3 = -1.5 and y = 3 - 2.5 = 0.5.
            float x = -4.5f + 3f * (i % 4), y = 3f - 2.5f * (i / 4);
            GameObject achievement = Make("Achievement" + (i + 1), x, y);
            // The lock at z -0.2 sits in front of the achievement picture at z 0.
            Show(Make("Lock", x, y, -0.2f, achievement));
            Show(Make("Achiv", x, y, 0f, achievement));
            Text("txt", x, y - 0.8f, "", achievement);
            achievements.goAchievemets[i] = achievement;
        }
        achievements.aTextures = Blanks<Texture>("aTextures", 12);
        // One text per slot, in the same order as the twelve slots and textures.
        achievements.aTXT = new string[] {
            "WIN LEVEL 1", "FIVE STARS IN A LEVEL", "WIN LEVEL 10",
            "WIN EPISODE 1", "WIN EPISODE 2", "WIN EPISODE 3", "WIN EPISODE 4",
            "ALL STARS OF AN EPISODE", "10 STARS", "50 STARS", "100 STARS", "500 STARS" };
    }

    // Every scene has a menu, which makes Tools from its prefab when no scene has made it yet.
    static InGameMenu Menu(MenuScene scene)
    {
        InGameMenu menu = Make("Menu", 0f, 0f).AddComponent<InGameMenu>();
        menu.menuScene = scene;
        menu.gameGUIskin = new GUISkin();
        // Each menu gets a fresh Tools prefab, built with the LiteVersion value of that moment.
        menu.ToolsPrefab = ToolsPrefab();
        menu.Tutolials = Blanks<Texture2D>("Tutolials", 5);
        // Tutolials is set before Art, so it keeps its five textures; Art fills only fields that
        // are still empty.
        return Art(menu);
    }

    static GameObject ToolsPrefab()
    {
        GameObject toolsObject = Make("Tools", 0f, 0f);
        Tools tools = toolsObject.AddComponent<Tools>();
        tools.LiteVersion = LiteVersion;
        tools.httpToFullVersion = "https://example.com/full-version";
        // BackgroundMusic plays through this AudioSource, and Player reads its clip and volume as
        // the music.
        toolsObject.AddComponent<AudioSource>();
        BackgroundMusic music = toolsObject.AddComponent<BackgroundMusic>();
        // With two clips, ChangePlayList alternates between them: (i + 1) % 2.
        music.menuPlaylist = Blanks<AudioClip>("menuPlaylist", 2);
        music.levelPlaylist = Blanks<AudioClip>("levelPlaylist", 2);
        return Prefab(toolsObject);
    }

    static void MainCamera(float x, float y)
    {
        // An orthographic size of 5 shows 10 units of height; at 960x640 that is 15 units wide.
        Make("Main Camera", x, y, -10f).AddComponent<Camera>().orthographicSize = 5f;
    }

    static GameObject Make(string name, float x, float y, float z = 0f, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        // The position is set after parenting, so x, y and z are world coordinates whatever the
        // parent's position.
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static GameObject Show(GameObject go, Texture texture = null)
    {
        // With no texture given, the placeholder is named after the object.
        go.AddComponent<Renderer>().material.mainTexture = texture ?? Blank<Texture2D>(go.name);
        return go;
    }

    static GameObject Text(string name, float x, float y, string text, GameObject parent)
    {
        // At z -1.2, text lies in front of objects at z 0.
        GameObject go = Show(Make(name, x, y, -1.2f, parent));
        go.AddComponent<TextMesh>().text = text;
        return go;
    }

    static GameObject Clickable(GameObject go, float width, float height)
    {
        // The collider is 1 deep, so raycasts from the camera along z hit it.
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
        return go;
    }

    static GameObject Tile(string name, Texture texture)
    {
        return Prefab(Show(Make(name, 0f, 0f), texture));
    }

    static GameObject Prefab(GameObject go)
    {
        Host.Prefab(go);
        return go;
    }

    static backElement[] Backgrounds(int count)
    {
        backElement[] backgrounds = new backElement[count];
        for (int i = 0; i < count; i++)
            backgrounds[i] = new backElement { texture = Blank<Texture2D>("Backgroungs" + i), color = new Color(1f, 1f - 0.1f * i, 1f) };
        return backgrounds;
    }

    static T Blank<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    static T[] Blanks<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        T[] blanks = new T[count];
        // Names get a suffix from 0: Blanks("HippoFace", 3) gives HippoFace0, HippoFace1 and
        // HippoFace2.
        for (int i = 0; i < count; i++) blanks[i] = Blank<T>(name + i);
        return blanks;
    }

    // Each Texture or AudioClip field still empty gets a placeholder named after it, and each
    // array of them one element.
    static T Art<T>(T component) where T : Component
    {
        // Fields are taken from the static type T, and only public ones.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.GetValue(component) != null) continue;
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            // Fields that are not textures or audio clips, or arrays of them, are left alone.
            if (!typeof(Texture).IsAssignableFrom(type) && type != typeof(AudioClip)) continue;
            // A field typed plain Texture gets a Texture2D.
            if (type == typeof(Texture)) type = typeof(Texture2D);
            UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(type);
            // An array field named clips, for example, gets a single element named clips0.
            blank.name = field.FieldType.IsArray ? field.Name + "0" : field.Name;
            if (!field.FieldType.IsArray)
            {
                field.SetValue(component, blank);
                continue;
            }
            Array array = Array.CreateInstance(field.FieldType.GetElementType(), 1);
            array.SetValue(blank, 0);
            field.SetValue(component, array);
        }
        return component;
    }
}
