/*
 * Drives five game levels through a Session host by sending it command strings such as waits,
 * clicks, presses and mouse moves, then asserts on UI text, which objects are active, transforms
 * and the recorded sound names. RunUntil and AssertGameOver poll until a state appears. Cells,
 * PlayerCell and Path find the shortest route across lv2_3's 4x4 grid. Gap, Hold, Stick and
 * StickLength measure lv4_1 and grow its stick. Each test builds its own Session, so tests share
 * no state, but within a test the later assertions read the state that the earlier commands left
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The levels lv2_3, lv3_1, lv3_2, lv3_3 and lv4_1, played through the host.</summary>
public class LevelTestsB
{
    /// <summary>
    /// The order matches the neighbour array in Path: index 0 is cell-4 (the row above), 1 is
    /// cell+4, 2 is cell-1 and 3 is cell+1, so Pad[i] names the move that reaches next[i].
    /// </summary>
    private static readonly string[] Pad = { "Up", "Down", "Left", "Right" };

    /// <summary>Runs frames until the condition holds, at most a minute of play.</summary>
    private static void RunUntil(Session s, Func<bool> condition)
    {
        // The condition is checked before every wait, so no frame runs if it already holds; the
        // final assert checks it again, so running out of iterations fails the test instead of
        // returning quietly.
        for (int i = 0; i < 3600 && !condition(); i++)
            s.Do("wait 0.02");
        Assert.True(condition());
    }

    /// <summary>
    /// Polls for ScorePanel before reading FinalScore, because the panel can appear some frames
    /// after the losing event.
    /// </summary>
    private static void AssertGameOver(Session s, string score)
    {
        RunUntil(s, () => s.Find("ScorePanel").activeSelf);
        Assert.Equal(score, s.Text("FinalScore"));
    }

    // lv2_3: the cells of the 4x4 grid showing a sprite (ImgSP0 monster, ImgSP1 exit), the cell
    // under the player, and the pad's moves from one cell to another around the blocked ones.
    private static List<int> Cells(Session s, string sprite) => Enumerable.Range(0, 16)
        .Where(i => s.Get<Image>("Grid/" + i + "/0").enabled && s.Get<Image>("Grid/" + i + "/0").sprite.name == sprite).ToList();

    /// <summary>
    /// Picks the grid cell whose centre lies nearest the player's world position; OrderBy is
    /// stable, so on a tie the lower index wins.
    /// </summary>
    private static int PlayerCell(Session s)
    {
        Vector3 at = s.Find("Player").transform.position;
        return Enumerable.Range(0, 16).OrderBy(i => (s.Find("Grid/" + i).transform.position - at).magnitude).First();
    }

    /// <summary>
    /// Breadth-first search, so the route is a shortest one. The map previous records each reached
    /// cell with the cell it came from and the pad move used; the start's (-1, null) entry ends the
    /// backtrack. Blocked cells are never entered, not even as the destination, which is why
    /// callers leave the target out of blocked. from == to returns an empty list, and an
    /// unreachable to throws KeyNotFoundException.
    /// </summary>
    private static List<string> Path(int from, int to, ICollection<int> blocked)
    {
        Dictionary<int, (int cell, string move)> previous = new Dictionary<int, (int, string)> { [from] = (-1, null) };
        Queue<int> queue = new Queue<int>(new[] { from });
        while (queue.Count > 0)
        {
            int cell = queue.Dequeue();
            // Up and down moves at the top and bottom rows leave 0..15 and fail the range check;
            // sideways moves at the left and right edges become -1 so they never wrap into the
            // next row. Example: cell 4 (row 1, column 0) gives {0, 8, -1, 5}.
            int[] next = { cell - 4, cell + 4, cell % 4 > 0 ? cell - 1 : -1, cell % 4 < 3 ? cell + 1 : -1 };
            for (int i = 0; i < 4; i++)
            {
                if (next[i] >= 0 && next[i] < 16 && !blocked.Contains(next[i]) && !previous.ContainsKey(next[i]))
                {
                    previous[next[i]] = (cell, Pad[i]);
                    queue.Enqueue(next[i]);
                }
            }
        }
        List<string> path = new List<string>();
        // Walks back from to and inserts each move at the front, so the list reads from start to
        // target. From 0 to 5 with nothing blocked: 4 is reached from 0 by Down and 5 from 4 by
        // Right, giving ["Down", "Right"].
        for (int cell = to; cell != from; cell = previous[cell].cell)
            path.Insert(0, previous[cell].move);
        return path;
    }

    [Fact]
    public void Lv2_3ExitScoresEveryThirdWinAddsAMonsterAndAMonsterEndsTheGame()
    {
        Session s = new Session("lv2_3");
        // While the player is hidden the pad moves nothing: walking to the exit from cell 0 scores no point.
        s.Do("wait 0.1");
        // Only the monsters are blocked here. DefaultIfEmpty("Up") makes sure at least one click
        // is sent even if the exit lies at cell 0.
        List<string> early = Path(0, Cells(s, "ImgSP1").Single(), Cells(s, "ImgSP0"));
        s.Do(early.DefaultIfEmpty("Up").Select(move => "click " + move).ToArray());
        Assert.Equal("0", s.Text("Score"));
        // Rounds 1–3 expect one monster and steer to the exit. Round 4 expects two and steers into
        // a monster, so the score stops at 3 (Math.Min) and the game ends.
        for (int round = 1; round <= 4; round++)
        {
            RunUntil(s, () => s.Find("Player").activeSelf);
            List<int> monsters = Cells(s, "ImgSP0");
            int exit = Cells(s, "ImgSP1").Single();
            Assert.Equal(round < 4 ? 1 : 2, monsters.Count);
            int target = round < 4 ? exit : monsters[0];
            // Every sprite except the target is blocked: in rounds 1–3 the monster, in round 4 the
            // exit and the other monster.
            foreach (string move in Path(PlayerCell(s), target, monsters.Append(exit).Where(c => c != target).ToList()))
                s.Do("click " + move);
            Assert.Equal(Math.Min(round, 3) + "", s.Text("Score"));
            // After each exit or hit the player is hidden, and the next round waits at its top for
            // the player to reappear.
            Assert.False(s.Find("Player").activeSelf);
        }
        AssertGameOver(s, "3");
        Assert.Equal("0", s.Text("TimeOrLife"));
        // Distinct keeps the order in which each sound first appears.
        Assert.Equal(new[] { "sound15", "sound17", "sound4", "sound16" }, s.Sounds().Distinct());
    }

    [Fact]
    public void Lv3_1PressScoresOnlyWhileTheStickIsBetweenMinus48AndMinus332()
    {
        Session s = new Session("lv3_1");
        Transform stick = s.Find("Stick").transform;
        // Just above the window's bottom edge: a catch.
        RunUntil(s, () => stick.gameObject.activeSelf && stick.localPosition.y < -300);
        Assert.InRange(stick.localPosition.y, -331, -300);
        s.Do("press", "release", "wait 0.5");
        Assert.Equal("1", s.Text("Score"));
        // A caught stick stays where it was caught after the press.
        Assert.InRange(stick.localPosition.y, -331, -300);

        // The next drop, just above the window's top edge: a miss ends the game.
        s.Do("wait 2");
        // Waits for the next drop to fall below -20. The following range keeps it above -48, so
        // the press lands just outside the window.
        RunUntil(s, () => stick.localPosition.y < -20);
        Assert.InRange(stick.localPosition.y, -47, -20);
        s.Do("press");
        Assert.Equal("-1", s.Text("Change"));
        AssertGameOver(s, "1");
        // Without Distinct, this checks the exact order and count of the sounds.
        Assert.Equal(new[] { "sound4", "sound10" }, s.Sounds());
    }

    [Fact]
    public void Lv3_2RightSortScoresWrongOneCostsFiveSecondsAndTimeEndsTheGame()
    {
        Session s = new Session("lv3_2");
        s.Do("wait 0.1");
        Transform cards = s.Find("Cards").transform;
        // Child 6 is the front card of the seven; a card named "0" belongs on the Left and any
        // other card on the Right.
        s.Do("click " + (cards.GetChild(6).name == "0" ? "Left" : "Right"));
        Assert.Equal("1", s.Text("Score"));
        // The 0.2 s wait lets the stack settle so this wrong sort is accepted; it leaves the score
        // alone and shows the five-second cost on the timer.
        s.Do("wait 0.2", "click " + (cards.GetChild(6).name == "0" ? "Right" : "Left"));
        Assert.Equal("1", s.Text("Score"));
        Assert.Equal("55", s.Text("TimeOrLife"));
        Assert.Equal("-5", s.Text("Change"));
        // The 55 s wait followed by 1 s brackets the moment time runs out: no panel after the
        // first wait, a panel after the second.
        s.Do("wait 55");
        Assert.False(s.Find("ScorePanel").activeSelf);
        s.Do("wait 1");
        Assert.True(s.Find("ScorePanel").activeSelf);
        Assert.Equal("1", s.Text("FinalScore"));
        Assert.Equal(new[] { "sound4", "sound10" }, s.Sounds());
    }

    [Fact]
    public void Lv3_2SortBringsTheNextCardForwardAndIgnoresClicksUntilTheStackSettles()
    {
        Session s = new Session("lv3_2");
        s.Do("wait 0.1");
        Transform cards = s.Find("Cards").transform;
        Transform front = cards.GetChild(6), next = cards.GetChild(5);
        string right = front.name == "0" ? "Left" : "Right";
        // Two clicks with no wait between them: only the first counts, because the stack is still
        // moving.
        s.Do("click " + right, "click " + right);
        Assert.Equal("1", s.Text("Score"));
        s.Do("wait 0.2");
        // Sorting reorders the stack without removing a card: the sorted card goes to index 0 and
        // the old second card becomes the front at origin and full scale.
        Assert.Equal(7, cards.childCount);
        Assert.Same(front, cards.GetChild(0));
        Assert.Same(next, cards.GetChild(6));
        Assert.Equal(Vector3.zero, next.position);
        Assert.Equal(Vector3.one, next.localScale);
    }

    [Fact]
    public void Lv3_3ScoreRisesEveryThreeSecondsAndTheThirdHitEndsTheGame()
    {
        // With seed 8 the plane, left where it is, lasts two scoring periods.
        Session s = new Session("lv3_3", 8);
        Animator plane = s.Get<Animator>("Plane");
        s.Do("wait 0.02");
        Assert.True(s.Get<AudioSource>("Plane").isPlaying);
        // lives starts with the first TimeOrLife reading; every change adds the new value plus the
        // animator state at that moment. The comparison uses the first word because the added
        // entries carry that state suffix.
        List<string> lives = new List<string> { s.Text("TimeOrLife") };
        List<int> scoredAt = new List<int>();
        string score = "0";
        // Counts condition calls starting at 1, so the recorded score changes at 181 and 361 are
        // 180 calls apart.
        int frame = 1;
        RunUntil(s, () =>
        {
            if (s.Text("TimeOrLife") != lives.Last().Split(' ')[0])
                lives.Add(s.Text("TimeOrLife") + " " + plane.state);
            if (s.Text("Score") != score)
                scoredAt.Add(frame);
            score = s.Text("Score");
            frame++;
            return s.Text("TimeOrLife") == "0";
        });
        // Each hit takes one life; the first two only hurt the plane.
        Assert.Equal(new[] { "3", "2 planehurt", "1 planehurt", "0 planeBoom" }, lives);
        Assert.Equal(new[] { 181, 361 }, scoredAt);
        Assert.Equal("6", score);

        // After 1.05 s the plane object is inactive and its sound has stopped.
        s.Do("wait 1.05");
        Assert.False(s.Find("Plane").activeSelf);
        Assert.False(s.Get<AudioSource>("Plane").isPlaying);
        AssertGameOver(s, "6");
        // Three sound10 plays, one per life lost, with sound4 played twice beside them.
        Assert.Equal(new[] { "sound10", "sound10", "sound10" }, s.Sounds().Where(n => n != "sound4"));
        Assert.Equal(2, s.Sounds().Count(n => n == "sound4"));
    }

    [Fact]
    public void Lv3_3DragMovesThePlaneOnlyWithinItsBounds()
    {
        Session s = new Session("lv3_3");
        Transform plane = s.Find("Plane").transform;
        // A press at (10,10) and a move to (110,60) put the plane at (100,50), the same offset as
        // the mouse moved.
        s.Do("press 10 10", "move 110 60");
        Assert.Equal(new Vector3(100, 50), plane.position);
        // Moves that would carry the plane out of bounds leave it where it is.
        s.Do("move 410 60");
        Assert.Equal(new Vector3(100, 50), plane.position);
        s.Do("move 410 -350");
        Assert.Equal(new Vector3(100, 50), plane.position);
        // The next step counts from where the mouse was, not from where the plane stopped.
        s.Do("move 400 -360");
        Assert.Equal(new Vector3(90, 40), plane.position);
        // After release, mouse moves no longer drag the plane.
        s.Do("release", "move 0 0", "move 50 50");
        Assert.Equal(new Vector3(90, 40), plane.position);
    }

    // lv4_1: the gap from the platform the player stands on to the next one; a held press grows
    // the stick 3 a frame, the press frame included.
    private static float Gap(Session s)
    {
        // Takes the ps1* children in child order; the last one is the next platform and the one
        // before it is the one stood on. Needs at least two of them.
        Transform scene = s.Find("Scene").transform;
        List<Transform> platforms = Enumerable.Range(0, scene.childCount).Select(scene.GetChild).Where(t => t.name.StartsWith("ps1")).ToList();
        return platforms[^1].position.x - platforms[^2].position.x;
    }

    /// <summary>
    /// InvariantCulture keeps '.' as the decimal point in the wait command whatever the locale.
    /// With 0 frames the press and release come back to back.
    /// </summary>
    private static void Hold(Session s, int frames) => s.Do("press", "wait " + (frames / 60.0).ToString(CultureInfo.InvariantCulture), "release");

    private static Transform Stick(Session s)
    {
        Transform scene = s.Find("Scene").transform;
        // The newest stick is the last Stick* child; this throws if there is none.
        return Enumerable.Range(0, scene.childCount).Select(scene.GetChild).Last(t => t.name.StartsWith("Stick"));
    }

    /// <summary>
    /// Stick length is the RectTransform height.
    /// </summary>
    private static float StickLength(Session s) => Stick(s).GetComponent<RectTransform>().sizeDelta.y;

    [Fact]
    public void Lv4_1StickThatBridgesTheGapScoresAndTooShortOneEndsTheGame()
    {
        Session s = new Session("lv4_1");
        s.Do("wait 1");
        // Aims about 100 short of the gap: with a gap of 400, (400-100)/3 = 100 frames plus the
        // press frame give 303.
        Hold(s, (int)(Gap(s) - 100) / 3);
        // A press while the stick turns or the player walks neither grows it nor moves again.
        float length = StickLength(s);
        s.Do("wait 0.5");
        Hold(s, 10);
        // A press while the stick turns or the player walks leaves the length unchanged.
        Assert.Equal(length, StickLength(s));
        RunUntil(s, () => s.Text("Score") == "1");
        s.Do("wait 2");
        Assert.Equal("1", s.Text("Score"));
        // Precision 1 compares to one decimal place.
        Assert.Equal(-350, s.Find("Player").transform.position.x, 1);

        s.Do("wait 1");
        // A zero-frame hold grows the stick only on its press frame, giving 3, far too short.
        Hold(s, 0);
        Assert.Equal(3, StickLength(s));
        AssertGameOver(s, "1");
        Assert.Equal("0", s.Text("TimeOrLife"));
        // On a miss the stick gets a Rigidbody2D and falls; the player gets none.
        Assert.NotNull(Stick(s).GetComponent<Rigidbody2D>());
        Assert.Null(s.Get<Rigidbody2D>("Player"));
        // Presses after the game is over no longer grow the stick.
        Hold(s, 10);
        Assert.Equal(3, StickLength(s));
        Assert.Equal(new[] { "sound9", "sound18", "sound10" }, s.Sounds().Distinct());
    }

    [Fact]
    public void Lv4_1StickBridgesFromTwoHundredShortOfTheGapToTheGapAndLongerDropsThePlayer()
    {
        Session s = new Session("lv4_1");
        s.Do("wait 1");
        float gap = Gap(s);
        // Aims for the shortest bridge that still scores: with a gap of 400, ceil(197/3) = 66
        // frames give 66·3 + 3 = 201, inside [200, 202].
        Hold(s, (int)Math.Ceiling((gap - 200 - 3) / 3));
        Assert.InRange(StickLength(s), gap - 200, gap - 198);
        RunUntil(s, () => s.Text("Score") == "1");

        s.Do("wait 1");
        gap = Gap(s);
        // Aims just past the gap: with a gap of 400, floor(397/3) + 1 = 133 frames give 402. Here
        // the player gets a Rigidbody2D and falls but keeps x -350.
        Hold(s, (int)Math.Floor((gap - 3) / 3) + 1);
        Assert.InRange(StickLength(s), gap + 0.5f, gap + 3);
        AssertGameOver(s, "1");
        Assert.NotNull(s.Get<Rigidbody2D>("Player"));
        Assert.Equal(-350, s.Find("Player").transform.position.x, 1);
    }
}
