/*
 * Plays the whole game from the main menu through 100 levels, one stored line of moves per level,
 * checking each win, its saved record and each episode change.
 */
using System.IO;
using Xunit;

public class LevelsTests
{
    // levels.txt holds the winning moves of each level, a line a level.
    [Fact]
    public void EveryLevelIsWonWithAllFiveStars()
    {
        string[] solutions = File.ReadAllLines("levels.txt");
        Game.Start();
        Game.Do("click Play");
        for (int level = 0; level < 100; level++)
        {
            Logic logic = Game.Find<Logic>();
            Assert.Equal(level, logic.currentLevel);
            if (logic.linkMenu.menuState == MenuState.Tutorial) Game.Do("click buttonClose");
            Game.Moves(solutions[level]);
            Assert.True(logic.GameWin, "level " + (level + 1));
            // The first entry is the star count, which the stars test shows.
            Assert.Equal(new[] { 3, 2 }, Game.Saved.Load(level));
            Game.Do("click WinBubble", "click WinBubble");
            // Levels 24, 49, 74 and 99 each end an episode of 25.
            if (level % 25 != 24) continue;
            Assert.Equal("EpisodeEnd", UnityEngine.Application.loadedLevelName);
            Game.Do("click");
            // After level 24 this clicks Episode2, since 24 / 25 + 2 = 2.
            if (level < 99) Game.Do("click Episode" + (level / 25 + 2), "click Level1");
        }
        // Both record entries count as stars, so 100 levels × (3 + 2) = 500.
        Assert.Equal(500, Game.Saved.LoadQuickCountAllStars());
    }
}
