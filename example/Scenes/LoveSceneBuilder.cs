/*
 * Builds the love scene around one LoveUICtr. It fills the question page with its text and two
 * answer labels, then builds a scroll view on the result page holding three images, along with the
 * sprite lists they draw from and the four result buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The love scene: LoveUICtr with pages 0 start, 1 questions (Answer_1 is Yes, Answer_2 No),
/// 2 result (a scroll view whose content holds the tips and two info images), 3 look-result, 4 ad.
/// </summary>
public class LoveSceneBuilder : QuizSceneBuilder
{
    protected override void Build()
    {
        GameObject root = Make("Love");
        LoveUICtr love = Add<LoveUICtr>(root);
        // Pages keep this order, which is why indices 1 and 2 below are the question and result
        // pages.
        love.Pages = Pages(root, love, "StartPage", "QuestionPage", "ResultPage", "LookResPage", "AdPage");

        GameObject question = love.Pages[1];
        (love.QusText, love.numText, love.progress) = Question(question);
        // Two answers: the first gets YesText, the second NoText.
        GameObject[] answers = Answers(question, love, 2);
        love.YesText = Label("YesText", answers[0]);
        love.NoText = Label("NoText", answers[1]);

        GameObject result = love.Pages[2];
        // ScrollView sits directly on the result page, and the content object under it is the
        // parent of the tips and info images that the VerticalLayoutGroup stacks.
        love.ScrollViewContent = Make("ScrollViewContent", Make("ScrollView", result));
        Add<VerticalLayoutGroup>(love.ScrollViewContent);
        // Seven sprites in each of the three lists, numbered 0 to 6.
        love.ResTipsSprites = Sprites("love_tips_", 7);
        love.ResInfoSprites = Sprites("love_info_", 7);
        love.ResInfoSprites2 = Sprites("love_info2_", 7);
        love.ResTips = Picture("ResTips", love.ScrollViewContent);
        love.ResInfo = Picture("ResInfo", love.ScrollViewContent);
        love.ResInfo2 = Picture("ResInfo2", love.ScrollViewContent);
        love.LookInfoBtn = ButtonTo("LookInfoBtn", result, love, "OnLookInfo");
        love.SaveResBtn = ButtonTo("SaveResBtn", result, love, "OnSaveRes");
        love.NextResBtn = ButtonTo("NextResBtn", result, love, "OnNextRes");
        love.BackToMainBtn = ButtonTo("BackToMainBtn", result, love, "OnRePlay");
    }
}
