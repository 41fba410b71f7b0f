/*
 * Builds the lovers quiz in code: QuizSceneBuilder makes the shared pages, question and answer
 * buttons, and this file adds the answer labels and the result controls, all wired to LoversUICtr
 * by method name.
 */
using UnityEngine;

/// <summary>
/// The lovers scene: LoversUICtr with pages 0 start, 1 questions (Answer_1 never, Answer_2
/// sometimes, Answer_3 often), 2 result (score and band image), 3 look-result, 4 info, 5 ad.
/// </summary>
public class LoversSceneBuilder : QuizSceneBuilder
{
    protected override void Build()
    {
        GameObject root = Make("Lovers");
        LoversUICtr lovers = Add<LoversUICtr>(root);
        // Keep AdPage last and LookResPage at index 3, because Pages wires the ad and look-result
        // buttons by those positions.
        lovers.Pages = Pages(root, lovers, "StartPage", "QuestionPage", "ResultPage", "LookResPage", "InfoPage", "AdPage");

        GameObject question = lovers.Pages[1];
        (lovers.QusText, lovers.numText, lovers.progress) = Question(question);
        GameObject[] answers = Answers(question, lovers, 3);
        // Label i goes on Answer_(i+1).
        string[] labels = { "从不", "偶尔", "经常" };
        for (int i = 0; i < 3; i++)
            Label("Label", answers[i], labels[i]);

        GameObject result = lovers.Pages[2];
        lovers.point = Label("Point", result);
        // Four sprites, lovers_res0 to lovers_res3; ResInfo starts with none.
        lovers.ResInfoSprites = Sprites("lovers_res", 4);
        lovers.ResInfo = Picture("ResInfo", result);
        ButtonTo("LookInfoBtn", result, lovers, "OnLookInfo");
        ButtonTo("SaveResBtn", result, lovers, "OnSaveRes");
        ButtonTo("RePlayBtn", result, lovers, "OnRePlay");
        ButtonTo("InfoRePlayBtn", lovers.Pages[4], lovers, "OnRePlay");
    }
}
