using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The recombin scene: RecombinUICtr with pages 0 start, 1 questions, 2 result cards (three
/// images), 3 look-result, 4 ad; the next-result and back-to-main buttons start hidden.
/// </summary>
public class RecombinSceneBuilder : QuizSceneBuilder
{
    protected override void Build()
    {
        GameObject root = Make("Recombin");
        RecombinUICtr recombin = Add<RecombinUICtr>(root);
        recombin.Pages = Pages(root, recombin, "StartPage", "QuestionPage", "ResultPage", "LookResPage", "AdPage");

        GameObject question = recombin.Pages[1];
        (recombin.QusText, recombin.numText, recombin.progress) = Question(question);
        GameObject[] answers = Answers(question, recombin, 3);
        recombin.Answers = new Text[3];
        for (int i = 0; i < 3; i++)
            recombin.Answers[i] = Label("AnswerText", answers[i]);

        GameObject result = recombin.Pages[2];
        recombin.ResInfoSprites1 = Sprites("recombin_info1_", 5);
        recombin.ResInfoSprites2 = Sprites("recombin_info2_", 5);
        recombin.ResInfoSprites4 = Sprites("recombin_info4_", 5);
        recombin.ResInfos = new[] { Picture("ResInfo1", result), Picture("ResInfo2", result), Picture("ResInfo3", result) };
        recombin.LookInfoBtn = ButtonTo("LookInfoBtn", result, recombin, "OnLookInfo");
        recombin.SaveResBtn = ButtonTo("SaveResBtn", result, recombin, "OnSaveRes");
        recombin.NextResBtn = ButtonTo("NextResBtn", result, recombin, "OnNextRes");
        recombin.BackToMainBtn = ButtonTo("BackToMainBtn", result, recombin, "OnBackToMain");
        recombin.NextResBtn.SetActive(false);
        recombin.BackToMainBtn.SetActive(false);
        ButtonTo("RePlayBtn", result, recombin, "OnRePlay");
    }
}
