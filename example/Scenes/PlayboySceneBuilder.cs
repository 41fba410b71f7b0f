/*
 * Builds the playboy scene around one PlayboyUICtr, which has six pages, one more than the other
 * quizzes. The question page holds four answers under BtnGourp, each with a hidden tick and a
 * label, plus the selection label and NextBtn. The result and analysis pages each get an image,
 * its sprite list and their buttons.
 */
using UnityEngine;

/// <summary>
/// The playboy scene: PlayboyUICtr with pages 0 start, 1 questions (BtnGourp's Answer_1 …
/// Answer_4, each with its tick first; the selection label and NextBtn for the multi-select
/// questions), 2 result, 3 look-result, 4 analysis (NextPageBtn, then replay and save), 5 ad.
/// </summary>
public class PlayboySceneBuilder : QuizSceneBuilder
{
    protected override void Build()
    {
        GameObject root = Make("Playboy");
        PlayboyUICtr playboy = Add<PlayboyUICtr>(root);
        // Order matters: index 4 is the analysis page and 5 the ad, unlike the five-page quizzes.
        playboy.Pages = Pages(root, playboy, "StartPage", "QuestionPage", "ResultPage", "LookResPage", "AnalysePage", "AdPage");

        GameObject question = playboy.Pages[1];
        (playboy.QusText, playboy.numText, playboy.progress) = Question(question);
        // The answers are made under BtnGourp rather than directly on the question page.
        playboy.BtnGourp = Make("BtnGourp", question).transform;
        GameObject[] answers = Answers(playboy.BtnGourp.gameObject, playboy, 4);
        Sprite tick = new Sprite("tick");
        // Ticks are made before the labels, so each tick is its answer's first child, and each
        // starts inactive.
        foreach (GameObject answer in answers)
            Picture("Tick", answer, tick).gameObject.SetActive(false);
        playboy.AnswerA = Label("AnswerA", answers[0]);
        playboy.AnswerB = Label("AnswerB", answers[1]);
        playboy.AnswerC = Label("AnswerC", answers[2]);
        playboy.AnswerD = Label("AnswerD", answers[3]);
        playboy.selectedText = Label("SelectedText", Make("Selected", question));
        playboy.nextBtn = ButtonTo("NextBtn", question, playboy, "OnNextBtn");

        GameObject result = playboy.Pages[2];
        playboy.point = Label("Point", result);
        // Four result sprites here and five analysis sprites below, each list numbered from 0.
        playboy.ResInfoSprites = Sprites("playboy_res", 4);
        playboy.ResInfo = Picture("ResInfo", result);
        ButtonTo("LookInfoBtn", result, playboy, "OnLookInfo");
        ButtonTo("SaveResBtn", result, playboy, "OnSaveRes");
        ButtonTo("RePlayBtn", result, playboy, "OnRePlay");

        GameObject analyse = playboy.Pages[4];
        playboy.ResAnalyseInfoSprites = Sprites("playboy_analyse", 5);
        playboy.ResAnalyseInfo = Picture("ResAnalyseInfo", analyse);
        // The array order is next page, replay, save.
        playboy.AnalyseBtns = new[]
        {
            ButtonTo("NextPageBtn", analyse, playboy, "OnNextPage"),
            ButtonTo("AnalyseRePlayBtn", analyse, playboy, "OnRePlay"),
            ButtonTo("AnalyseSaveBtn", analyse, playboy, "OnSaveRes"),
        };
    }
}
