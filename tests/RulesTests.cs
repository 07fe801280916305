/*
 * Checks the save rules, falls off the board, the star thresholds and swipe detection, each on its
 * own fresh scene or cleared PlayerPrefs.
 */
using UnityEngine;
using Xunit;

// The rules the features rest on.
public class RulesTests
{
    [Fact]
    public void SaveLoadKeepsTheBestRecordAndSumsEpisodes()
    {
        // Clears earlier records so the sums start from zero.
        PlayerPrefs.DeleteAll();
        SaveLoad saved = new SaveLoad();
        saved.Save(0, 3, 1, 200);
        saved.Save(0, 1, 2, 150);
        saved.Save(30, 2, 0, 100);
        // Each entry keeps its best: stars max(3, 1) and the second entry max(1, 2).
        Assert.Equal(new[] { 3, 2 }, saved.Load(0));
        Assert.Equal(200, saved.LoadQuickScoreCountInEpisode(0));
        // Sums both entries of the best records: 3 + 2 = 5 in episode 0, and 2 + 0 for level 30 in
        // episode 1.
        Assert.Equal(5, saved.GetCountAllStarsInEpisode(0));
        Assert.Equal(2, saved.GetCountAllStarsInEpisode(1));
        Assert.Equal(7, saved.LoadQuickCountAllStars());
        // Saving level 30 opens level 31, and saving level 0 again does not lower it.
        Assert.Equal(31, saved.GetLastOpenedLevel());
        saved.Save(0, 1, 0, 10);
        Assert.Equal(31, saved.GetLastOpenedLevel());
        saved.Save(99, 1, 0, 10);
        // Saving level 99 leaves 99, not 100.
        Assert.Equal(99, saved.GetLastOpenedLevel());
    }

    // A block whose reference cell is on the board while another of its cells is off it falls:
    // standing off the right edge, flat and upright off the top edge.
    [Theory]
    [InlineData(0, "RRR")]
    [InlineData(0, "RRU")]
    [InlineData(4, "RURU")]
    public void TheBlockFallsWhenAnyOfItsCellsLeavesTheBoard(int level, string moves)
    {
        Logic logic = Game.Level(level);
        // Cleared so the last sound comes from these moves.
        Host.Sounds.Clear();
        Game.Moves(moves);
        Assert.Equal("boomGum0", Host.Sounds[Host.Sounds.Count - 1].Clip);
        // A fall puts the block back at its start and resets the step count.
        Assert.Equal(new[] { logic.startX, logic.startY }, new[] { logic.currentHeroX, logic.currentHeroY });
        Assert.Equal(0, logic.steps);
    }

    // Level 1's moves are 8: within movesToStar3 three stars, within movesToStar2 (13) two.
    [Theory]
    [InlineData("", 3)]
    [InlineData("RL", 2)]
    [InlineData("RLRLRL", 1)]
    public void StarsFollowTheSteps(string detour, int stars)
    {
        Game.Level(0);
        // Each RL pair adds 2 moves: 8 + 2 = 10 gives two stars, and 8 + 6 = 14 is over 13, giving
        // one.
        Game.Moves(detour + Game.Solution(0));
        Assert.Equal(new[] { stars, 2 }, Game.Saved.Load(0));
    }

    [Fact]
    public void ADragIsASwipeAndATapIsNot()
    {
        Game.Start();
        InputControl input = Game.Find<Tools>().input;
        Vector3 point = new Vector3(100f, 100f);
        // A move of (3, 4) is only 5 units long, so it counts as a tap.
        Drag(point, point + new Vector3(3f, 4f));
        Assert.True(input.mouseup);
        Assert.Equal(point + new Vector3(3f, 4f), input.position);
        Assert.False(input.up || input.down || input.left || input.right);
        Drag(point, point + new Vector3(20f, 60f));
        // The vertical part, 60, outweighs the horizontal 20.
        Assert.True(input.up && !input.down && !input.left && !input.right);
        Drag(point, point - new Vector3(60f, 20f));
        Assert.True(input.left && !input.up && !input.down && !input.right);
        // With no new pointer event, this frame clears both flags.
        Host.Frame();
        Assert.False(input.mouseup || input.left);
    }

    /// <summary>
    /// Sets the pointer at from and then at to, with a frame after each, so the gesture spans two
    /// updates.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Host.Mouse(from, true, false);
        Host.Frame();
        Host.Mouse(to, false, true);
        Host.Frame();
    }
}
