/*
 * Each test starts the game through the Game helper, either at a level or at a scene, and feeds it
 * a player's inputs by name: moves, waits and clicks on named objects or buttons. It then checks
 * the Logic's fields, the saved progress, the labels, textures and buttons OnGUI drew in the last
 * frame, and the objects left in the scene. Level indexes count from 0, while the labels show them
 * counted from 1.
 */
using UnityEngine;
using Xunit;

// One test a feature, played through the example's input as a player would.
public class FeatureTests
{
    [Fact]
    public void PlayingRollsTheBlockAndTheBarShowsLevelStepsAndScore()
    {
        Logic logic = Game.Level(1);
        Game.Do("up");
        Assert.Equal(HeroStand.Flat, logic.currentHeroStand);
        Assert.Equal(new[] { 1, 0 }, new[] { logic.currentHeroX, logic.currentHeroY });
        Game.Do("right", "wait 10");
        Assert.Equal(HeroStand.XRotated, logic.currentHeroStand);
        Assert.Equal(new[] { 1, 2 }, new[] { logic.currentHeroX, logic.currentHeroY });
        Assert.Equal("LEVEL 2", Game.Drawn("label")[0]);
        Assert.Equal("STEPS 2", Game.Drawn("label")[1]);
        // Substring drops the six characters of "SCORE " so that only the number is parsed. The
        // score is checked against a range of three rather than one value.
        int score = int.Parse(Game.Drawn("label")[2].Substring("SCORE ".Length));
        Assert.InRange(score, 286, 288);
    }

    [Fact]
    public void FallingRestartsTheLevelWithStarsRelitAndBridgesRemoved()
    {
        // On level 6, RURRD takes the star at 0,3 and leaves the bridge landG0204 at 2,4. The next
        // D makes the block fall, which restarts the level.
        Logic logic = Game.Level(6);
        Game.Moves("RURRD");
        Assert.Equal("StarOff", logic.createdLand[0, 3].name);
        Assert.Equal("landG0204", logic.createdLand[2, 4].name);
        Game.Moves("D");
        Assert.Equal(0, logic.steps);
        Assert.Equal(new[] { 2, 0 }, new[] { logic.currentHeroX, logic.currentHeroY });
        Assert.Equal("Star", logic.createdLand[0, 3].name);
        Assert.Equal("florStarOn", logic.createdLand[0, 3].renderer.material.mainTexture.name);
        // Assert.True with == rather than Assert.Null, because UnityEngine.Object's == counts a
        // destroyed tile as null while Assert.Null only checks the reference.
        Assert.True(logic.createdLand[2, 4] == null);
    }

    [Fact]
    public void TilesActUnderTheBlock()
    {
        // Star: taken once, and the hippo is told.
        Logic logic = Game.Level(0);
        Game.Moves("R");
        Assert.Equal("StarOff", logic.createdLand[1, 2].name);
        Assert.Equal(1, logic.GetCollectedSpecialStars());

        // Green button: each press toggles the blue bridge.
        logic = Game.Level(18);
        // RDRRURD presses the green button once and raises the bridge. UD presses it again and
        // removes the bridge.
        Game.Moves("RDRRURD");
        Assert.Equal("landB0203", logic.createdLand[2, 3].name);
        Game.Moves("UD");
        Assert.True(logic.createdLand[2, 3] == null);

        // Teleport: the block lands on the teleport's destination.
        logic = Game.Level(41);
        Game.Moves("DRURRDDL");
        Assert.Equal(new[] { 5, 9 }, new[] { logic.currentHeroX, logic.currentHeroY });

        // Glass: it holds a standing block, and gives way under a flat one.
        logic = Game.Level(46);
        // A standing block on the glass at 1,6 keeps the level going: steps stays at 4.
        Game.Moves("RURR");
        Assert.Equal(4, logic.steps);
        Assert.Equal("GS", logic.createdLand[1, 6].name);
        logic = Game.Level(46);
        Vector3 glass = logic.createdLand[2, 7].transform.position;
        // Lying flat over the glass at 2,7 restarts the level, so steps is back at 0. The rebuilt
        // glass stands where it stood before the moves.
        Game.Moves("RRURR");
        Assert.Equal(0, logic.steps);
        Assert.Equal(glass, logic.createdLand[2, 7].transform.position);
    }

    [Fact]
    public void WinningSavesOpensTheNextLevelAndTheBubbleLeadsToIt()
    {
        Logic logic = Game.Level(0);
        Game.Moves(Game.Solution(0));
        Assert.True(logic.GameWin);
        // Load(0) gives the saved record of level 0 that the win wrote. GetLastOpenedLevel shows
        // that level 1 is now open.
        Assert.Equal(new[] { 3, 2 }, Game.Saved.Load(0));
        Assert.Equal(1, Game.Saved.GetLastOpenedLevel());
        Assert.Equal(new[] { 1, 1, 0 }, new[] { Game.Saved.Achievements[0], Game.Saved.Achievements[1], Game.Saved.Achievements[2] });
        // The first click on the bubble shows the level's result: its label counts from 1, its
        // score and five lit stars. The second click plays the next level.
        Game.Do("wait 1", "click WinBubble");
        Assert.Equal("LEVEL 1", Game.Text("levelNum"));
        Assert.Matches("^SCORE 2[0-9][0-9]$", Game.Text("levelScore"));
        for (int star = 1; star <= 5; star++) Assert.Equal("starON", Game.Texture("Star" + star));
        Assert.Equal(Vector3.one, Game.Object("GumBall").transform.localScale);
        Game.Do("click WinBubble");
        Assert.Equal(1, logic.currentLevel);
        Assert.False(logic.GameWin);
        Assert.Equal("LEVEL 2", Game.Drawn("label")[0]);
    }

    [Fact]
    public void TheBubblesButtonsReplayTheLevelKeepingTheBestOrOpenLevelSelect()
    {
        Logic logic = Game.Level(0);
        Game.Moves(Game.Solution(0));
        Game.Do("wait 1");
        Assert.Equal("starON", Game.Texture("Star1"));
        Game.Do("click RestartButton");
        Assert.Equal(0, logic.currentLevel);
        Assert.False(logic.GameWin);
        // RLRLRL adds six wasted steps before the solution. The replay is therefore worse, and the
        // saved record of 3,2 from the first win is kept.
        Game.Moves("RLRLRL" + Game.Solution(0));
        Assert.Equal(1, logic.GetCollectedStars());
        Assert.Equal(new[] { 3, 2 }, Game.Saved.Load(0));
        Game.Do("wait 1", "click MenuButton");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void WinningTheLastLevelOfAnEpisodeShowsItsEnd()
    {
        // Level index 24 ends episode 1: the first level of Episode 2 is labelled 26, so episode 1
        // holds 25 levels.
        Game.Level(24);
        Game.Moves(Game.Solution(24));
        Game.Do("click WinBubble", "click WinBubble");
        Assert.Equal("EpisodeEnd", Application.loadedLevelName);
        Assert.Equal("EPISODE 1 COMPLETE!", Game.Text("EpisodeText"));
        Assert.Equal("5", Game.Text("StarsCount"));
        Assert.Equal("SCORE " + Game.Saved.LoadQuickScoreCountInEpisode(0), Game.Text("ScoreCount"));
        // A bare click, on no named object, leaves the episode end for level select.
        Game.Do("click");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void ThePauseMenuPausesRestartsSetsSoundAndMusicAndLeaves()
    {
        Logic logic = Game.Level(1);
        // The pause comes after one move. The "down" given while paused is not played, so steps
        // stays at 1.
        Game.Do("up", "click buttonPause", "down");
        Assert.Equal(new[] { "buttonClose", "buttonRestart", "buttonTutorial", "buttonSoundOn", "buttonMusicOn", "buttonToMenu" }, Game.Drawn("button"));
        Assert.Equal(1, logic.steps);
        Game.Do("click buttonRestart");
        Assert.Equal(0, logic.steps);
        // The sound and music buttons are named for the current state, so clicking the On ones
        // turns both off. The fallback of 1 in GetFloat makes sure a 0 was really stored.
        Game.Do("click buttonPause", "click buttonSoundOn", "click buttonMusicOn", "click buttonClose");
        Assert.Equal(0f, PlayerPrefs.GetFloat("soundLevel", 1f));
        Assert.Equal(0f, PlayerPrefs.GetFloat("musicLevel", 1f));
        Assert.Equal(0f, Game.Find<Tools>().audio.volume);
        Host.Sounds.Clear();
        Game.Do("up");
        // The next move's sound plays at volume 0, the stored sound level.
        Assert.Equal(0f, Host.Sounds[0].Volume);
        Game.Do("click buttonPause", "click buttonSoundOff", "click buttonToMenu");
        // The fallback here is 0, so the 1 must have been stored by buttonSoundOff.
        Assert.Equal(1f, PlayerPrefs.GetFloat("soundLevel", 0f));
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        // Leaving to the menu switches the music to a playlist whose clip names start with
        // menuPlaylist.
        Assert.StartsWith("menuPlaylist", Game.Find<Tools>().audio.clip.name);
    }

    [Fact]
    public void TutorialsShowOnePageBeforePlayAndTurnFromThePauseMenu()
    {
        // Started straight into the Play scene at level 0, the first tutorial page covers the
        // level. While it shows, "right" makes no step.
        Game.Start("Play", 0);
        Logic logic = Game.Find<Logic>();
        Game.Do("right");
        Assert.Equal(new[] { "buttonClose" }, Game.Drawn("button"));
        Assert.Equal(new[] { "Tutolials0" }, Game.Drawn("texture"));
        Assert.Equal(0, logic.steps);
        Game.Do("click buttonClose", "click buttonPause", "click buttonTutorial", "click buttonNext");
        Assert.Equal(new[] { "Tutolials1" }, Game.Drawn("texture"));
        Assert.Equal(new[] { "buttonPrevious", "buttonNext", "buttonClose" }, Game.Drawn("button"));
        Game.Do("click buttonPrevious", "click buttonClose");
        Assert.Equal(MenuState.PauseMenu, logic.linkMenu.menuState);
    }

    [Fact]
    public void TheMainMenuTogglesSoundAndMusicAndOpensEachScreen()
    {
        Game.Start();
        Game.Do("click buttonSoundOn", "click buttonMusicOn");
        // After the toggles both buttons carry their Off names, and the Tools music source is at
        // volume 0.
        Assert.Equal(new[] { "buttonClose", "buttonSoundOff", "buttonMusicOff" }, Game.Drawn("button"));
        Assert.Equal(0f, Game.Find<Tools>().audio.volume);
        Game.Do("click Instructions");
        Assert.Equal(new[] { "Tutolials0" }, Game.Drawn("texture"));
        Game.Do("click buttonClose", "click Play");
        Assert.Equal("Play", Application.loadedLevelName);
        Assert.Equal(0, Game.Find<Logic>().currentLevel);
        // The music stays off after loading Play, because the same Tools object carries the level
        // into the new scene.
        Assert.Equal(0f, Game.Find<Tools>().audio.volume);
        Game.Start();
        Game.Do("click buttonClose");
        // On the main menu, buttonClose quits the application.
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void OnlyTheLiteBuildHasTheBuyButton()
    {
        Game.Start();
        Assert.DoesNotContain("buttonBUY", Game.Drawn("button"));
        // Scenes.LiteVersion is a static flag, so it is put back in finally. That way no other
        // test sees the lite build, even when an assertion fails.
        Scenes.LiteVersion = true;
        try
        {
            Game.Start();
            Game.Do("click buttonBUY");
            Assert.Equal(new[] { "https://example.com/full-version" }, Host.OpenedUrls);
        }
        finally
        {
            Scenes.LiteVersion = false;
        }
    }

    [Fact]
    public void LevelSelectPlaysOnlyOpenedLevels()
    {
        Game.Start();
        Tools tools = Game.Find<Tools>();
        Game.Do("click Select", "click Episode2");
        // The Tools object found after two scene changes is the same instance, as it is kept
        // across loads.
        Assert.Same(tools, Game.Find<Tools>());
        Assert.Equal("26", Game.Text("Level1"));
        // Level 26 is not opened yet, so clicking it stays on level select.
        Game.Do("click Level1");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Game.Do("click buttonNext", "click Episode1", "click Level1");
        Assert.Equal("Play", Application.loadedLevelName);
        Assert.Equal(0, Game.Find<Logic>().currentLevel);
        // buttonClose first dismisses the tutorial page that level 0 opens with. buttonToMenu
        // leads to level select, and its buttonNext leads to the main menu.
        Game.Do("click buttonClose", "click buttonPause", "click buttonToMenu", "click buttonNext");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheAchievementsScreenUnlocksTheEarnedOnes()
    {
        Game.Start();
        // Achievement index 1 belongs to the object Achievement2 and the texture aTextures1.
        // Achievement1 keeps its Lock child.
        Game.Saved.SaveAchievement(1);
        Game.Do("click Achievements");
        Assert.Null(Game.Object("Achievement2").transform.FindChild("Lock"));
        Assert.NotNull(Game.Object("Achievement1").transform.FindChild("Lock"));
        Assert.Equal("aTextures1", Game.Object("Achievement2").transform.FindChild("Achiv").renderer.material.mainTexture.name);
        Assert.Equal("FIVE STARS IN A LEVEL", Game.Object("Achievement2").transform.FindChild("txt").GetComponent<TextMesh>().text);
        Game.Do("click buttonNext");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheHippoSaysTheLevelsNameYummiAndNewAchievements()
    {
        Game.Level(1);
        Assert.Equal("SWEET STEPS", Game.Text("Say"));
        Assert.Equal("HippoFace2", Game.Texture("HippoFace"));
        Assert.Equal("SWEET STEPS", Game.Text("LevelName"));
        Assert.True(Game.Object("LevelName").renderer.enabled);
        Game.Do("up", "wait 3");
        Assert.Equal("YUMMI", Game.Text("Say"));
        Assert.False(Game.Object("LevelName").renderer.enabled);
        // Substring(1) skips the solution's first move, since "up" already made it.
        Game.Moves(Game.Solution(1).Substring(1));
        Game.Do("wait 1");
        Assert.Equal("ACHIEVEMENT", Game.Text("Say"));
        Assert.True(Game.Object("AchievementPicture").renderer.enabled);
        Assert.Equal("Achivements1", Game.Texture("AchievementPicture"));
        Game.Do("wait 5");
        Assert.False(Game.Object("Say").renderer.enabled);
    }

    [Theory]
    [InlineData(1024, 768, 13.3f)]
    [InlineData(960, 640, 15f)]
    [InlineData(1136, 640, 17.8f)]
    public void TheMainMenuFitsEachScreenShape(int width, int height, float backgroundWidth)
    {
        Game.Start("MainMenu", 0, width, height);
        // The expected width is 10 times the screen's width over its height, rounded to one
        // decimal: 1024/768 gives 13.33 and 1136/640 gives 17.75. The height stays at 10.
        Assert.Equal(new Vector3(backgroundWidth, 10f, 1f), Game.Object("Background").transform.localScale);
    }
}
