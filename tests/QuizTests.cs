/*
 * Plays five quiz scenes and the lie-detector scene through Session by clicking named buttons and
 * pressing, then checks which pages are active, texts, sprite names, star counts, font sizes and
 * layout spacing. Click builds repeated commands for one Do call, Shown, SpriteOf, Sizes and Stars
 * read state, and Questions records each question before answering it. Each test opens a new
 * session, so answers never carry over between tests; within a test the order of clicks is the
 * input under test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The five quizzes and the lie detector, played as a user clicks and presses.</summary>
public class QuizTests
{
    /// <summary>
    /// With times 0 this returns an empty array, so Do gets no command; the lovers theory relies on
    /// this when nevers is 0.
    /// </summary>
    private static string[] Click(string name, int times = 1) => Enumerable.Repeat("click " + name, times).ToArray();

    /// <summary>
    /// Uses activeInHierarchy, so an object on an inactive page counts as hidden even if it is
    /// active itself.
    /// </summary>
    private static bool Shown(Session s, string name) => s.Find(name).activeInHierarchy;

    private static string SpriteOf(Session s, string name) => s.Get<Image>(name).sprite.name;

    private static (int, int) Sizes(Session s) => (s.Get<Text>("YesText").fontSize, s.Get<Text>("NoText").fontSize);

    /// <summary>Answers count questions the same way and returns the questions asked.</summary>
    private static string[] Questions(Session s, string answer, int count)
    {
        // Reads the text before clicking, so asked[i] is the question that was answered; the
        // question shown after the last click is not included.
        string[] asked = new string[count];
        for (int i = 0; i < count; i++)
        {
            asked[i] = s.Text("QusText");
            s.Do("click " + answer);
        }
        return asked;
    }

    private static (int, int) Stars(Session s)
    {
        // Counts only the first five children of each group, by activeSelf.
        int Count(string group) => Enumerable.Range(0, 5).Count(i => s.Find(group).transform.GetChild(i).gameObject.activeSelf);
        return (Count("StarGroup1"), Count("StarGroup2"));
    }

    [Fact]
    public void EqtestSixAnswersLeadThroughTheAdPageToCyclingResultsAndBackToMain()
    {
        Session s = new Session("eqtest");
        s.Do("click StartBtn");
        // Five answers plus the question then showing make six distinct questions; on the sixth,
        // NumText reads 6 and Progress is full.
        Assert.Equal(6, Questions(s, "Answer_1", 5).Append(s.Text("QusText")).Distinct().Count());
        Assert.Equal(("6", 1f), (s.Text("NumText"), s.Get<Image>("Progress").fillAmount));
        s.Do("click Answer_1");
        Assert.True(Shown(s, "AdPage"));
        Assert.False(Shown(s, "QuestionPage"));

        s.Do("click LookAdBtn");
        Assert.True(Shown(s, "ResultPage"));
        Assert.Equal("eq_info1_0", SpriteOf(s, "ResInfo1"));
        Assert.Equal((2, 1), Stars(s));

        // LookInfoBtn hides itself, and each NextResBtn moves to the next result. With one click,
        // three and then one more, the fifth click shows result 0 again, so the results cycle
        // through five.
        s.Do("click LookInfoBtn", "click NextResBtn");
        Assert.False(Shown(s, "LookInfoBtn"));
        Assert.Equal("eq_info2_1", SpriteOf(s, "ResInfo2"));
        Assert.Equal((2, 2), Stars(s));
        s.Do(Click("NextResBtn", 3));
        Assert.Equal((4, 5), Stars(s));
        s.Do("click NextResBtn");
        Assert.Equal("eq_info1_0", SpriteOf(s, "ResInfo1"));

        s.Do("click BackToMainBtn");
        Assert.True(Shown(s, "StartPage"));
        Assert.False(Shown(s, "ResultPage"));
    }

    [Fact]
    public void EqtestSheetScoresOnlyOnceAllSixQuestionsAreAnswered()
    {
        Session s = new Session("eqtest");
        // Q1_1 clicked after Q1_2 replaces it (alpha 0 and 1). With five of the six rows answered,
        // no ad page appears.
        s.Do("click StartBtn", "click Q1_2", "click Q1_1", "click Q2_1", "click Q3_1", "click Q4_1", "click Q5_1");
        Assert.False(Shown(s, "AdPage"));
        Assert.Equal(0, s.Get<Image>("Q1_2").color.a);
        Assert.Equal(1, s.Get<Image>("Q1_1").color.a);

        s.Do("click Q6_1");
        Assert.True(Shown(s, "AdPage"));
        s.Do("click LookAdBtn");
        Assert.Equal("eq_info1_3", SpriteOf(s, "ResInfo1"));
        Assert.Equal((3, 4), Stars(s));
    }

    /// <summary>
    /// string.Format fills {0} with the row number for the sheet buttons; "Answer_n" has no
    /// placeholder and stays the same.
    /// </summary>
    [Theory]
    [InlineData("Answer_2", 2, 2)]
    [InlineData("Answer_3", 3, 3)]
    [InlineData("Q{0}_2", 3, 3)]
    [InlineData("Q{0}_3", 2, 2)]
    public void EqtestSixEqualAnswersGiveTheirOwnStars(string answer, int stars1, int stars2)
    {
        Session s = new Session("eqtest");
        s.Do("click StartBtn");
        for (int q = 1; q <= 6; q++)
            s.Do("click " + string.Format(answer, q));
        s.Do("click LookAdBtn");
        Assert.Equal((stars1, stars2), Stars(s));
    }

    [Fact]
    public void EqtestNewStartForgetsTheSheetsAnswers()
    {
        Session s = new Session("eqtest");
        // Closing the ad returns to the start page, and a new start needs all six sheet rows
        // again.
        s.Do("click StartBtn", "click Q1_1", "click Q2_1", "click Q3_1", "click Q4_1", "click Q5_1", "click Q6_1", "click CloseAdBtn");
        Assert.True(Shown(s, "StartPage"));
        s.Do("click StartBtn", "click Q1_1", "click Q2_1", "click Q3_1", "click Q4_1", "click Q5_1");
        Assert.False(Shown(s, "AdPage"));
        Assert.True(Shown(s, "QuestionPage"));
    }

    [Fact]
    public void LoveNoThenYesReachesResultOneWithItsSpacing()
    {
        Session s = new Session("love");
        // One Answer_2 and three Answer_1 reach the asserted question; its options use size 30.
        s.Do("click StartBtn", "click Answer_2");
        s.Do(Click("Answer_1", 3));
        Assert.Equal("你觉得下面哪一种宝石能守护爱情?", s.Text("QusText"));
        Assert.Equal("粉色碧玺", s.Text("YesText"));
        Assert.Equal((30, 30), Sizes(s));

        s.Do(Click("Answer_1", 3));
        Assert.True(Shown(s, "AdPage"));
        // LookResBtn and then WatchAdBtn lead from the ad page to the results. The layout spacing
        // is -450 on the first result and -360 on the second.
        s.Do("click LookResBtn", "click WatchAdBtn");
        Assert.True(Shown(s, "ResultPage"));
        Assert.Equal("love_tips_1", SpriteOf(s, "ResTips"));
        Assert.Equal("love_info2_1", SpriteOf(s, "ResInfo2"));
        Assert.Equal(-450, s.Get<VerticalLayoutGroup>("ScrollViewContent").spacing);

        s.Do("click LookInfoBtn", "click NextResBtn");
        Assert.Equal("love_info_2", SpriteOf(s, "ResInfo"));
        Assert.Equal(-360, s.Get<VerticalLayoutGroup>("ScrollViewContent").spacing);
        s.Do("click BackToMainBtn");
        Assert.True(Shown(s, "StartPage"));
    }

    [Fact]
    public void LoveTwoChoiceQuestionsShowTheirOwnTextsSmallerAndYesNoReturns()
    {
        Session s = new Session("love");
        // Two-choice questions show their own option texts at size 32, and yes/no questions return
        // to "Yes"/"No" at 52.
        s.Do("click StartBtn", "click Answer_1", "click Answer_1");
        Assert.Equal(("幽静山谷中的雅致民宿", "仲夏海滩旁的精品旅馆"), (s.Text("YesText"), s.Text("NoText")));
        Assert.Equal((32, 32), Sizes(s));

        s.Do("click Answer_1");
        Assert.Equal(("Yes", "No"), (s.Text("YesText"), s.Text("NoText")));
        Assert.Equal((52, 52), Sizes(s));

        s.Do("click Answer_1");
        Assert.Equal("云吞面、可口小菜搭配冰豆浆", s.Text("NoText"));
        // Answer_2 on a two-choice question also moves on, and the next question is yes/no again.
        s.Do("click Answer_2");
        Assert.Equal("Yes", s.Text("YesText"));
        Assert.Equal((52, 52), Sizes(s));
    }

    [Fact]
    public void LoversTwentyNeverAnswersScoreHundredInTheTopBand()
    {
        Session s = new Session("lovers");
        s.Do("click StartBtn");
        // After 19 answers NumText reads 20 and no ad page shows; the twentieth answer opens it.
        s.Do(Click("Answer_1", 19));
        Assert.Equal("20", s.Text("NumText"));
        Assert.False(Shown(s, "AdPage"));
        s.Do("click Answer_1", "click LookAdBtn");
        Assert.Equal("100分", s.Text("Point"));
        Assert.Equal("lovers_res3", SpriteOf(s, "ResInfo"));

        s.Do("click LookInfoBtn");
        Assert.True(Shown(s, "InfoPage"));
        Assert.False(Shown(s, "ResultPage"));
    }

    /// <summary>
    /// Answer_1, Answer_2 and Answer_3 over 20 questions. Solving the rows gives 5, 3 and 1 points:
    /// 4·3 + 16 = 28, 5·3 + 15 = 30, 15·3 + 5 = 50, 12·5 + 3 + 7 = 70. Twenty Answer_1 give 100.
    /// </summary>
    [Theory]
    [InlineData(0, 4, "28分", 0)]
    [InlineData(0, 5, "30分", 1)]
    [InlineData(0, 15, "50分", 2)]
    [InlineData(12, 1, "70分", 3)]
    public void LoversBandsStartAtThirtyFiftyAndSeventy(int nevers, int sometimes, string points, int band)
    {
        Session s = new Session("lovers");
        s.Do("click StartBtn");
        s.Do(Click("Answer_1", nevers));
        s.Do(Click("Answer_2", sometimes));
        s.Do(Click("Answer_3", 20 - nevers - sometimes));
        s.Do("click LookAdBtn");
        Assert.Equal(points, s.Text("Point"));
        Assert.Equal("lovers_res" + band, SpriteOf(s, "ResInfo"));
    }

    [Fact]
    public void PlayboyAllRightScoresHundredAndStepsThroughTheAnalysis()
    {
        Session s = new Session("playboy");
        // The first question takes several ticks and needs NextBtn. Single-choice questions hide
        // NextBtn and move on with one click, until the seventh, which is multi-select again.
        s.Do("click StartBtn", "click Answer_1", "click Answer_2", "click Answer_3", "click Answer_4", "click NextBtn");
        Assert.Equal("2", s.Text("NumText"));
        Assert.False(Shown(s, "NextBtn"));
        s.Do("click Answer_3", "click Answer_3", "click Answer_3", "click Answer_4", "click Answer_2");
        Assert.True(Shown(s, "NextBtn"));
        s.Do("click Answer_1", "click Answer_2", "click Answer_3", "click Answer_4", "click NextBtn");
        // Ten questions, so all right gives 100 and a single right one gives 10.
        s.Do("click Answer_1", "click Answer_4", "click Answer_1", "click LookAdBtn");
        Assert.Equal("100分", s.Text("Point"));
        Assert.Equal("playboy_res3", SpriteOf(s, "ResInfo"));

        s.Do("click LookInfoBtn");
        Assert.Equal("playboy_analyse0", SpriteOf(s, "ResAnalyseInfo"));
        // Analysis pages run from 0 to 4; on the last one NextPageBtn hides and AnalyseRePlayBtn
        // shows.
        s.Do(Click("NextPageBtn", 4));
        Assert.Equal("playboy_analyse4", SpriteOf(s, "ResAnalyseInfo"));
        Assert.False(Shown(s, "NextPageBtn"));
        Assert.True(Shown(s, "AnalyseRePlayBtn"));
    }

    [Fact]
    public void PlayboyMultiSelectScoresOnlyWithAllFourTicked()
    {
        Session s = new Session("playboy");
        // Clicking a ticked answer unticks it; SelectedText lists the ticked letters in order.
        s.Do("click StartBtn", "click Answer_1", "click Answer_2", "click Answer_3", "click Answer_4", "click Answer_3");
        Assert.Equal("1", s.Text("NumText"));
        Assert.Equal("ABD", s.Text("SelectedText"));
        Assert.False(Shown(s, "Answer_3/Tick"));
        s.Do("click NextBtn");
        // The next question starts with no ticks.
        Assert.False(Shown(s, "Answer_1/Tick"));

        // Five single-choice answers lead to the seventh question, where all four are ticked; that
        // question alone gives the 10 points.
        s.Do(Click("Answer_1", 5));
        s.Do("click Answer_1", "click Answer_2", "click Answer_3", "click Answer_4");
        Assert.Equal("ABCD", s.Text("SelectedText"));
        s.Do("click NextBtn");
        s.Do(Click("Answer_2", 3));
        s.Do("click LookAdBtn");
        Assert.Equal("10分", s.Text("Point"));
        Assert.Equal("playboy_res0", SpriteOf(s, "ResInfo"));
    }

    [Fact]
    public void RecombinSixAnswersShowCardsThatCycleAndBackToMain()
    {
        Session s = new Session("recombin");
        s.Do("click StartBtn");
        // Each of the six answers shows a different question, and the sixth opens the ad page.
        Assert.Equal(6, Questions(s, "Answer_1", 6).Distinct().Count());
        Assert.True(Shown(s, "AdPage"));

        s.Do("click LookAdBtn");
        Assert.Equal(("recombin_info1_0", "recombin_info4_0"), (SpriteOf(s, "ResInfo1"), SpriteOf(s, "ResInfo3")));
        // BackToMainBtn stays hidden until LookInfoBtn is clicked.
        Assert.False(Shown(s, "BackToMainBtn"));
        s.Do("click LookInfoBtn", "click NextResBtn");
        Assert.Equal("recombin_info2_1", SpriteOf(s, "ResInfo2"));
        s.Do("click BackToMainBtn");
        Assert.True(Shown(s, "StartPage"));
        Assert.False(Shown(s, "ResultPage"));
    }

    [Theory]
    [InlineData("Answer_2", 1)]
    [InlineData("Answer_3", 2)]
    public void RecombinSixEqualAnswersPickTheirCard(string answer, int card)
    {
        Session s = new Session("recombin");
        s.Do("click StartBtn");
        // Six equal answers pick the card: Answer_1 gives 0 (other test), Answer_2 gives 1,
        // Answer_3 gives 2.
        s.Do(Click(answer, 6));
        s.Do("click LookAdBtn");
        Assert.Equal("recombin_info1_" + card, SpriteOf(s, "ResInfo1"));
    }

    [Fact]
    public void LieHeldThreeSecondsEndsInAVerdictWithItsLightOff()
    {
        Session s = new Session("lie");
        // After 2.1 s held, the prompt text shows and Held is active; releasing at 4.1 s starts
        // the analysis.
        s.Do("press", "wait 2.1");
        Assert.StartsWith("问一个问题！", s.Text("Text"));
        Assert.True(Shown(s, "Held"));
        s.Do("wait 2", "release");
        Assert.Equal("分析中..", s.Text("Text"));
        Assert.False(Shown(s, "Held"));

        s.Do("wait 6");
        string[] verdicts = { "真", "可能", "假" };
        // FindIndex returns -1 when no verdict prefix matches, which fails the range assert.
        int verdict = Array.FindIndex(verdicts, v => s.Text("Text").StartsWith(v + "！"));
        Assert.InRange(verdict, 0, 2);
        // Exactly the light matching the verdict index is off.
        for (int i = 0; i < 3; i++)
            Assert.Equal(i != verdict, Shown(s, "Light" + (i + 1)));
    }

    [Fact]
    public void LieRejectsEarlyReleaseAndIgnoresPressesWhileAnalysing()
    {
        Session s = new Session("lie");
        // A release after 1 s is rejected, and the message shows 2 s later.
        s.Do("press", "wait 1", "release", "wait 2");
        Assert.StartsWith("放开的太快！", s.Text("Text"));

        // A press during the analysis neither restarts it nor shows Held.
        s.Do("press", "wait 3", "release", "press");
        Assert.Equal("分析中..", s.Text("Text"));
        Assert.False(Shown(s, "Held"));
        // Once the analysis has ended, a press shows the instruction text again.
        s.Do("release", "wait 6", "press");
        Assert.Equal("一直按住按钮", s.Text("Text"));
    }
}
