/*
 * Builds the eqtest scene around one EQTestUICtr. It creates its page objects, then fills the
 * question page's text, three answer labels and an 18-picture answer sheet. Last it fills the
 * result page's sprite lists, info images, star groups and buttons.
 */
using UnityEngine;

/// <summary>
/// The eqtest scene: EQTestUICtr with pages 0 start, 1 questions (one at a time, and the one-page
/// sheet Qus_1 … Qus_6 whose answers Q1_1 … Q6_3 are images), 2 result with two star groups,
/// 3 look-result, 4 ad.
/// </summary>
public class EQTestSceneBuilder : QuizSceneBuilder
{
    protected override void Build()
    {
        GameObject root = Make("EQTest");
        EQTestUICtr eq = Add<EQTestUICtr>(root);
        // Pages keep this order, which is why indices 1 and 2 below are the question and result
        // pages.
        eq.Pages = Pages(root, eq, "StartPage", "QuestionPage", "ResultPage", "LookResPage", "AdPage");

        GameObject question = eq.Pages[1];
        (eq.QusText, eq.numText, eq.progress) = Question(question);
        // answers[0] to answers[2] each receive the label the script writes an answer into.
        GameObject[] answers = Answers(question, eq, 3);
        eq.AnswerA = Label("AnswerA", answers[0]);
        eq.AnswerB = Label("AnswerB", answers[1]);
        eq.AnswerC = Label("AnswerC", answers[2]);
        GameObject sheet = Make("Sheet", question);
        // Six sheet questions with three picture answers each give 18 buttons, Q1_1 to Q6_3. All
        // of them call OnNextQus2 with no argument.
        for (int q = 1; q <= 6; q++)
        {
            GameObject qus = Make("Qus_" + q, sheet);
            for (int a = 1; a <= 3; a++)
                Wire(Picture("Q" + q + "_" + a, qus).gameObject, eq, "OnNextQus2");
        }

        GameObject result = eq.Pages[2];
        // Five sprites per list, named eq_info1_0 to eq_info1_4 and eq_info2_0 to eq_info2_4.
        eq.ResInfoSprites1 = Sprites("eq_info1_", 5);
        eq.ResInfoSprites2 = Sprites("eq_info2_", 5);
        eq.ResInfos = new[] { Picture("ResInfo1", result), Picture("ResInfo2", result) };
        Sprite star = new Sprite("star");
        // Both groups share one star sprite, and each holds Star1 to Star5.
        eq.StarGroup1 = Stars("StarGroup1", result, star);
        eq.StarGroup2 = Stars("StarGroup2", result, star);
        eq.LookInfoBtn = ButtonTo("LookInfoBtn", result, eq, "OnLookInfo");
        eq.SaveResBtn = ButtonTo("SaveResBtn", result, eq, "OnSaveRes");
        eq.NextResBtn = ButtonTo("NextResBtn", result, eq, "OnNextRes");
        eq.BackToMainBtn = ButtonTo("BackToMainBtn", result, eq, "OnBackToMain");
        // RePlayBtn is wired but not kept in any field.
        ButtonTo("RePlayBtn", result, eq, "OnRePlay");
    }

    private GameObject Stars(string name, GameObject parent, Sprite star)
    {
        GameObject group = Make(name, parent);
        for (int i = 1; i <= 5; i++)
            Picture("Star" + i, group, star);
        return group;
    }
}
