using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A quiz scene: the quiz's pages under one root, the question with its number and progress bar,
/// answer buttons Answer_1 … Answer_N, and the ad and look-result pages between the last answer
/// and the result.
/// </summary>
public abstract class QuizSceneBuilder : SceneBuilder
{
    /// <summary>Pages under root, hidden until the quiz's InitGame shows the start page.</summary>
    protected GameObject[] Pages(GameObject root, params string[] names)
    {
        GameObject[] pages = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            pages[i] = Make(names[i], root, false);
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

    /// <summary>
    /// The ad page (LookAdBtn shows the result, LookResBtn the look-result page, CloseAdBtn the
    /// start page) and the look-result page (WatchAdBtn, CloseResBtn).
    /// </summary>
    protected void AdPages(GameObject adPage, GameObject lookResPage, Object quiz)
    {
        ButtonTo("LookAdBtn", adPage, quiz, "OnLookAd");
        ButtonTo("LookResBtn", adPage, quiz, "OnLookRes");
        ButtonTo("CloseAdBtn", adPage, quiz, "OnColseAdBtn");
        ButtonTo("WatchAdBtn", lookResPage, quiz, "OnLookAd");
        ButtonTo("CloseResBtn", lookResPage, quiz, "OnColseAdBtn");
    }
}
