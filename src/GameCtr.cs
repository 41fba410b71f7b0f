using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level HUD. texts[0] is the score with a child Text for the "+N", texts[1] the time or lives;
/// anis[0] and anis[1] play "score" and "Count_down". Plays the sounds the levels ask for and shows
/// the score panel when the level is over.
/// </summary>
public class GameCtr : MonoBehaviour
{
    public Text[] texts;
    public Animator[] anis;
    public Transform scorepanel;
    public Transform Count_down;
    public AudioSource audioSource;
    public AudioClip[] clips;

    void Awake()
    {
        GameTempData.texts = texts;
        GameTempData.anis = anis;
        GameTempData.scorepanel = scorepanel;
        GameTempData.Count_down = Count_down;
        GameTempData.isplaying = true;
        // A level starts from a score of zero.
        GameTempData.score[GameTempData.curlevelNum] = 0;
        EventCtrl.Instance.AddListener(EventType.PlaySound, PlaySound);
        EventCtrl.Instance.AddListener(EventType.GameOver, GameOver);
    }

    void PlaySound()
    {
        audioSource.PlayOneShot(clips[GameTempData.playerSoundNum]);
    }

    void GameOver()
    {
        scorepanel.gameObject.SetActive(true);
        scorepanel.GetComponentInChildren<Text>().text = GameTempData.score[GameTempData.curlevelNum] + "";
    }

    void OnDestroy()
    {
        EventCtrl.Instance.PopListener(EventType.PlaySound, PlaySound);
        EventCtrl.Instance.PopListener(EventType.GameOver, GameOver);
    }
}
