/*
 * Drives each level through Session with text commands, "wait" for seconds of game time and
 * "click" for an object by name or path, where Grid/5 means the grid's child at index 5, then
 * checks HUD texts, active flags, child counts and the names of the sounds played. Small helpers
 * find tiles by name, by position inside the mask, or by the number each tile shows, and count
 * shown children. Every test builds a new Session. GameTempData.trueNum is static state that the
 * tests read only after the opening wait has dealt a round.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level games lv1_1, lv1_2, lv1_3, lv2_1 and lv2_2, played through the host.</summary>
public class LevelTestsA
{
    /// <summary>
    /// Gives the indices of the children with exactly this name, in child order, or an empty list;
    /// callers that use Single() therefore also check that exactly one such child exists.
    /// </summary>
    private static List<int> Named(Transform grid, string name) => Enumerable.Range(0, grid.childCount).Where(i => grid.GetChild(i).name == name).ToList();

    private static void AssertOver(Session game, string score)
    {
        // A finished game shows ScorePanel, and FinalScore must hold the score as text.
        Assert.True(game.Find("ScorePanel").activeSelf);
        Assert.Equal(score, game.Text("FinalScore"));
    }

    [Fact]
    public void Lv1_1OddTileScoresWrongTileCostsFiveSecondsAndTimeRunsOut()
    {
        Session game = new Session("lv1_1");
        Transform grid = game.Find("Grid").transform;
        // The short wait lets the level deal its first grid before any click.
        game.Do("wait 0.1");
        game.Do("click true");
        Assert.Equal("1", game.Text("Score"));
        // The rebuilt grid's tiles are clones that pass themselves.
        game.Do("click Grid/" + Named(grid, "true").Single());
        Assert.Equal("2", game.Text("Score"));
        game.Do("click err");
        // The checks imply a 60-second clock that rounds up: 60 - 0.1 elapsed - 5 penalty = 54.9,
        // shown as 55; after 54.5 more, 0.4 is left and shows as 1, with the panel still hidden.
        Assert.Equal("55", game.Text("TimeOrLife"));

        game.Do("wait 54.5");
        Assert.Equal("1", game.Text("TimeOrLife"));
        Assert.False(game.Find("ScorePanel").activeSelf);
        game.Do("wait 1");
        Assert.Equal("0", game.Text("TimeOrLife"));
        AssertOver(game, "2");
        // sound4 is played for each right tile and sound5 for the wrong one; running out of time
        // adds no sound.
        Assert.Equal(new[] { "sound4", "sound4", "sound5" }, game.Sounds());
    }

    [Fact]
    public void Lv1_1GridGrowsAtRoundsThreeAndSevenAndTheOddShadeFades()
    {
        Session game = new Session("lv1_1");
        Transform grid = game.Find("Grid").transform;
        lv1_1ctr level = grid.GetComponent<lv1_1ctr>();
        game.Do("wait 0.1");
        // Round 1: the odd tile is 0.3 - 0.05 * 0.3 darker in each channel.
        Color odd = grid.Find("true").GetComponent<Image>().color;
        Color other = grid.Find("err").GetComponent<Image>().color;
        // The third argument compares to three decimal places, so float noise in the colour
        // doesn't fail the check.
        Assert.Equal(other.r - 0.285f, odd.r, 3);
        Assert.Equal(other.b - 0.285f, odd.b, 3);

        // The state after each right click: round 2 has 4 tiles of 220, rounds 3 to 6 have 9 tiles
        // of 143, and round 7 has 16 tiles of 105.
        int[] tiles = { 4, 9, 9, 9, 9, 16 };
        float[] cells = { 220, 143, 143, 143, 143, 105 };
        for (int round = 0; round < tiles.Length; round++)
        {
            game.Do("click true");
            Assert.Equal(tiles[round], grid.childCount);
            Assert.Equal(cells[round], level.imgcs.cellSize.x);
            Assert.Single(Named(grid, "true"));
        }
        // Twelve more clicks take the game to round 19, past the point where the darkening stops
        // changing.
        for (int round = 0; round < 12; round++)
            game.Do("click true");
        // From round 16 the darkening stays at 0.06.
        odd = grid.Find("true").GetComponent<Image>().color;
        other = grid.Find("err").GetComponent<Image>().color;
        Assert.Equal(other.g - 0.06f, odd.g, 3);
    }

    [Fact]
    public void Lv1_1TimeIsClampedAtZeroAndAPenaltyBelowZeroEndsTheGame()
    {
        Session game = new Session("lv1_1");
        game.Do("wait 0.1");
        // Twelve penalties of 5 s after 0.1 s take 60.1 s from a 60-second clock, which stops at
        // zero without ending the game; the thirteenth penalty ends it.
        for (int i = 0; i < 12; i++)
            game.Do("click err");
        Assert.Equal("0", game.Text("TimeOrLife"));
        Assert.False(game.Find("ScorePanel").activeSelf);
        game.Do("click err");
        Assert.Equal("0", game.Text("TimeOrLife"));
        AssertOver(game, "0");
        // All thirteen wrong clicks play sound5, the one that ends the game included.
        Assert.Equal(13, game.Sounds().Count(s => s == "sound5"));
    }

    [Fact]
    public void Lv1_2DifferingTileScoresThreeOtherTileCostsFiveSeconds()
    {
        Session game = new Session("lv1_2");
        game.Do("wait 0.1");
        // trueNum is the index of the differing tile; clicking it in Grid0 scores 3.
        game.Do("click Grid0/" + GameTempData.trueNum);
        Assert.Equal("3", game.Text("Score"));
        // (trueNum + 1) % 40 always names another of the 40 tiles, and 39 wraps to 0, so this
        // click is always wrong.
        game.Do("click Grid1/" + (GameTempData.trueNum + 1) % 40);
        Assert.Equal("55", game.Text("TimeOrLife"));
        Assert.Equal("-5", game.Text("Change"));
        game.Do("wait 55");
        AssertOver(game, "3");
        Assert.Equal(new[] { "sound4", "sound10", "sound10" }, game.Sounds());
    }

    [Fact]
    public void Lv1_2AnswerIsTheOneTileThatDiffersAndEverySecondRoundAddsADarkTile()
    {
        Session game = new Session("lv1_2");
        Transform[] grids = { game.Find("Grid0").transform, game.Find("Grid1").transform };
        game.Do("wait 0.1");
        Assert.All(grids, g => Assert.Equal(40, g.childCount));
        int[] dark = { 3, 4, 4, 5 };
        foreach (int count in dark)
        {
            // sprites[g][i] is the sprite name of the tile named i in grid g.
            string[][] sprites = grids.Select(g => Enumerable.Range(0, 40).Select(i => g.Find(i + "").GetComponent<Image>().sprite.name).ToArray()).ToArray();
            // The tile pair with different sprites is exactly the one at trueNum.
            Assert.Equal(new[] { GameTempData.trueNum }, Enumerable.Range(0, 40).Where(i => sprites[0][i] != sprites[1][i]));
            // Grid0 has one more cube1 than Grid1, so the differing tile is cube1 in Grid0; the
            // dark count goes 3, 4, 4, 5, rising every second round.
            Assert.Equal(count + 1, sprites[0].Count(s => s == "cube1"));
            Assert.Equal(count, sprites[1].Count(s => s == "cube1"));
            game.Do("click Grid0/" + GameTempData.trueNum);
        }
        // Four right answers at 3 points each make 12.
        Assert.Equal("12", game.Text("Score"));
    }

    /// <summary>Waits until the shifts end and the clicks open, which sound 11 tells.</summary>
    private static void WaitForClicks(Session game, int times)
    {
        // Waits in half-second steps, at most 60 of them (30 s); the exact count check then fails
        // on a timeout or on an extra sound11.
        for (int i = 0; i < 60 && game.Sounds().Count(s => s == "sound11") < times; i++)
            game.Do("wait 0.5");
        Assert.Equal(times, game.Sounds().Count(s => s == "sound11"));
    }

    /// <summary>Whether tile i lies in the inner 4 x 4 cells of 97 that the board's mask shows.</summary>
    private static bool Inside(Transform grid, int i) => Mathf.Abs(grid.GetChild(i).position.x) < 194 && Mathf.Abs(grid.GetChild(i).position.y) < 194;

    /// <summary>Clicks every tile named diamond inside the mask, which clears the round.</summary>
    private static void ClearRound(Session game, Transform grid)
    {
        // The indices are collected before any click, so later changes to the names don't change
        // which tiles get clicked.
        foreach (int i in Named(grid, "diamond").Where(i => Inside(grid, i)))
            game.Do("click Grid/" + i);
    }

    [Fact]
    public void Lv1_3DiamondsScoreAfterTheShiftsTheRingIsOutOfReachAndAPlainTileEndsTheGame()
    {
        Session game = new Session("lv1_3");
        Transform grid = game.Find("Grid").transform;
        WaitForClicks(game, 1);
        game.Do("click diamond");
        Assert.Equal("1", game.Text("Score"));
        ClearRound(game, grid);
        // The score is kept now because a plain tile ends the game later, and the final score must
        // still match it.
        string score = game.Text("Score");

        WaitForClicks(game, 2);
        // 242.5 is 2.5 cells of 97, the centre of the outer ring of the 6 x 6 board; no ring tile
        // may appear before the Movers section.
        Assert.DoesNotContain("242.5", game.Show().Split("Movers")[0]);
        Assert.Contains("no active object Grid/0", game.Do("click Grid/0"));
        Assert.Equal("1", game.Text("TimeOrLife"));
        // Any name that begins with diamond is excluded, so the pick is a plain tile inside the
        // mask.
        int plain = Enumerable.Range(0, 36).First(i => !grid.GetChild(i).name.StartsWith("diamond") && Inside(grid, i));
        game.Do("click Grid/" + plain);
        // There is only one life here: the plain tile takes it from 1 to 0 and Change shows -1.
        Assert.Equal("0", game.Text("TimeOrLife"));
        Assert.Equal("-1", game.Text("Change"));
        game.Do("wait 1");
        AssertOver(game, score);
        Assert.Equal(new[] { "sound11", "sound4" }, game.Sounds().Take(2));
        Assert.Equal("sound10", game.Sounds().Last());
    }

    [Fact]
    public void Lv1_3IgnoresClicksWhileTheDiamondsShowAndShiftsThenDealsTwoInsideTheRing()
    {
        Session game = new Session("lv1_3", 2);
        Transform grid = game.Find("Grid").transform;
        game.Do("wait 0.1");
        Assert.Equal(36, grid.childCount);
        int diamond = Named(grid, "diamond").Single();
        // Both clicks fall while the diamonds are still showing and do nothing, so the score stays
        // 0 and the life stays 1.
        game.Do("click Grid/" + Enumerable.Range(0, 36).First(i => i != diamond && Inside(grid, i)), "click Grid/" + diamond, "wait 3");
        Assert.Equal("0", game.Text("Score"));
        Assert.Equal("1", game.Text("TimeOrLife"));

        WaitForClicks(game, 1);
        ClearRound(game, grid);
        Assert.NotEqual("0", game.Text("Score"));
        game.Do("wait 1.2");
        List<int> dealt = Named(grid, "diamond");
        Assert.Equal(2, dealt.Count);
        // On the 6 x 6 board, indices 7 to 28 with column i % 6 between 1 and 4 are the inner 4 x
        // 4 cells; for example, 7 is row 1, column 1 and 28 is row 4, column 4.
        Assert.All(dealt, i => Assert.True(i > 6 && i < 29 && i % 6 != 0 && i % 6 != 5, "ring tile " + i));
    }

    /// <summary>
    /// Each child is addressed as group/i, so this works only when the children are named by their
    /// index.
    /// </summary>
    private static int Shown(Session game, string group) => Enumerable.Range(0, game.Find(group).transform.childCount).Count(i => game.Find(group + "/" + i).activeSelf);

    /// <summary>
    /// Presses TensUp number / 10 times and UnitsUp number % 10 times, then OK; 23 gives 2 and 3
    /// presses. This assumes both digits start at 0.
    /// </summary>
    private static void Enter(Session game, int number)
    {
        for (int i = 0; i < number / 10; i++)
            game.Do("click TensUp");
        for (int i = 0; i < number % 10; i++)
            game.Do("click UnitsUp");
        game.Do("click OK");
    }

    [Fact]
    public void Lv2_1RightCountScoresThreeAndLengthensTheRoundWrongCountEndsIt()
    {
        Session game = new Session("lv2_1");
        game.Do("wait 0.1");
        int inside = Shown(game, "In");
        game.Do("wait 4");
        // After 4 s, the children now shown in In are added and those shown in Out are taken away.
        inside += Shown(game, "In") - Shown(game, "Out");
        Assert.False(game.Find("CmpPanel").activeSelf);
        // The panel opens between 7.1 s and 7.2 s into the round.
        game.Do("wait 3.1");
        Assert.True(game.Find("CmpPanel").activeSelf);
        Enter(game, inside);
        Assert.Equal("3", game.Text("Score"));
        Assert.False(game.Find("CmpPanel").activeSelf);

        // Round two: three steps, so the panel waits 4 seconds longer.
        game.Do("wait 7.2");
        Assert.False(game.Find("CmpPanel").activeSelf);
        game.Do("wait 4");
        Assert.True(game.Find("CmpPanel").activeSelf);
        game.Do("click OK");
        Assert.Equal("0", game.Text("TimeOrLife"));
        // UnitsUp after the game has ended leaves Units at 0, so the digit buttons no longer
        // respond.
        game.Do("wait 1", "click UnitsUp");
        AssertOver(game, "3");
        Assert.Equal("0", game.Text("Units"));
        List<string> played = game.Sounds();
        Assert.Equal(5, played.Count(s => s == "sound8"));
        // sound14 is played once for each digit press and once for each of the two OK clicks; the
        // ignored UnitsUp adds none.
        Assert.Equal(inside / 10 + inside % 10 + 2, played.Count(s => s == "sound14"));
        Assert.Equal(new[] { "sound4", "sound10" }, played.Where(s => s == "sound4" || s == "sound10"));
    }

    [Fact]
    public void Lv2_1DigitsWrapAndUnitsCarryIntoTens()
    {
        Session game = new Session("lv2_1");
        // Waiting until the entry panel is open lets the digit buttons respond.
        game.Do("wait 7.2");
        (string button, string tens, string units)[] steps =
        {
            ("UnitsDown", "0", "9"), ("UnitsUp", "1", "0"), ("UnitsDown", "0", "9"),
            ("TensDown", "9", "9"), ("UnitsUp", "0", "0"), ("TensDown", "9", "0"), ("TensUp", "0", "0"),
        };
        // Starting from 00: UnitsDown gives 09 with no borrow from a zero ten, UnitsUp carries to
        // 10, UnitsDown borrows back to 09, TensDown wraps 0 to 9, UnitsUp from 99 carries round
        // to 00, and the tens wrap in both directions.
        foreach ((string button, string tens, string units) in steps)
        {
            game.Do("click " + button);
            Assert.Equal(tens + units, game.Text("Tens") + game.Text("Units"));
        }
    }

    /// <summary>
    /// Lists, as index strings, the tiles whose first child shows text, ordered by that number; the
    /// list is empty once the numbers are hidden.
    /// </summary>
    private static List<string> Sequence(Transform grid) => Enumerable.Range(0, grid.childCount)
        .Where(i => grid.GetChild(i).GetChild(0).GetComponent<Text>().text != "")
        .OrderBy(i => int.Parse(grid.GetChild(i).GetChild(0).GetComponent<Text>().text)).Select(i => i + "").ToList();

    [Fact]
    public void Lv2_2TilesInOrderScoreAndLengthenTheSequenceAWrongTileEndsIt()
    {
        Session game = new Session("lv2_2");
        Transform grid = game.Find("Grid").transform;
        game.Do("wait 0.1");
        // The board is 7 x 7.
        Assert.Equal(49, grid.childCount);
        List<string> order = Sequence(grid);
        Assert.Equal(3, order.Count);
        // After the 3-second show the numbers hide and clicks count.
        game.Do("wait 3");
        foreach (string tile in order)
            game.Do("click Grid/" + tile);
        Assert.Equal("3", game.Text("Score"));

        order = Sequence(grid);
        Assert.Equal(4, order.Count);
        // Clicking the second tile first ends the game at once.
        game.Do("wait 3", "click Grid/" + order[1]);
        Assert.Equal("0", game.Text("TimeOrLife"));
        game.Do("wait 1");
        AssertOver(game, "3");
        Assert.Equal(new[] { "sound4", "sound4", "sound4", "sound10" }, game.Sounds());
    }

    [Fact]
    public void Lv2_2IgnoresEarlyOutsideAndRepeatedClicksThenShowsTheMissedOrder()
    {
        Session game = new Session("lv2_2");
        Transform grid = game.Find("Grid").transform;
        game.Do("wait 0.1");
        List<string> order = Sequence(grid);
        // A click while the numbers are still showing is ignored.
        game.Do("click Grid/" + order[0]);
        Assert.Equal("0", game.Text("Score"));

        game.Do("wait 3");
        Assert.Empty(Sequence(grid));
        // Once the numbers hide, child 1 of each sequence tile is active.
        Assert.All(order, i => Assert.True(game.Find("Grid/" + i + "/1").activeSelf));
        int outside = Named(grid, "false").First();
        // A tile named false and a repeated click on order[0] are both ignored: only one point is
        // scored and no life is lost.
        game.Do("click Grid/" + outside, "click Grid/" + order[0], "click Grid/" + order[0]);
        Assert.Equal("1", game.Text("Score"));
        Assert.Equal("1", game.Text("TimeOrLife"));

        game.Do("click Grid/" + order[2]);
        Assert.Equal("0", game.Text("TimeOrLife"));
        // After the wrong tile, the numbers show again in the same order, and the markers in child
        // 1 are hidden.
        Assert.Equal(order, Sequence(grid));
        Assert.All(order, i => Assert.False(game.Find("Grid/" + i + "/1").activeSelf));
    }

    [Fact]
    public void LevelHudStartsAtZeroAndAnUnloadedHudNoLongerListens()
    {
        Session first = new Session("lv1_1");
        first.Do("wait 0.1", "click true", "click err");
        // The first session's HUD has played two sounds, one for the right tile and one for the
        // wrong one.
        AudioSource old = first.Get<AudioSource>("Hud");
        Session second = new Session("lv1_1");
        second.Do("wait 0.1", "click true");
        Assert.Equal("1", second.Text("Score"));
        // The old HUD's count doesn't grow during the second session, and the new HUD starts from
        // a score of 0.
        Assert.Equal(2, old.played.Count);
        Assert.Equal(new[] { "sound4" }, second.Sounds());
    }
}
