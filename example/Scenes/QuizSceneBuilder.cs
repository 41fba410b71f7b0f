using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A quiz scene: the quiz's pages under one root with the start, ad and look-result buttons, the
/// question with its number and progress bar, and answer buttons Answer_1 … Answer_N.
/// </summary>
public abstract class QuizSceneBuilder : SceneBuilder
{
    /// <summary>
    /// The quiz's pages under root, hidden until its InitGame shows the start page: StartBtn on the
    /// start page; on the ad page (the last) LookAdBtn shows the result, LookResBtn the look-result
    /// page (index 3) and CloseAdBtn the start page; the look-result page has WatchAdBtn and
    /// CloseResBtn.
    /// </summary>
    protected GameObject[] Pages(GameObject root, Object quiz, params string[] names)
    {
        GameObject[] pages = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            pages[i] = Make(names[i], root, false);
        ButtonTo("StartBtn", pages[0], quiz, "OnStartGame");
        GameObject ad = pages[names.Length - 1];
        ButtonTo("LookAdBtn", ad, quiz, "OnLookAd");
        ButtonTo("LookResBtn", ad, quiz, "OnLookRes");
        ButtonTo("CloseAdBtn", ad, quiz, "OnColseAdBtn");
        ButtonTo("WatchAdBtn", pages[3], quiz, "OnLookAd");
        ButtonTo("CloseResBtn", pages[3], quiz, "OnColseAdBtn");
        return pages;
    }

    /// <summary>The question text, its number and the progress bar.</summary>
    protected (Text, Text, Image) Question(GameObject page)
        => (Label("QusText", page), Label("NumText", page), Picture("Progress", page, new Sprite("progress")));

    /// <summary>Answer buttons Answer_1 … Answer_count, each wired to the quiz's OnNextQus.</summary>
    protected GameObject[] Answers(GameObject parent, Object quiz, int count)
    {
        GameObject[] answers = new GameObject[count];
        for (int i = 0; i < count; i++)
            answers[i] = ButtonTo("Answer_" + (i + 1), parent, quiz, "OnNextQus");
        return answers;
    }
}
