/*
 * Holds static state shared across scenes. This includes the user ids, score and countdown UI
 * references, per-level arrays sized for 15 levels, and the text table filled by LoadingScene.
 * DataInit either loads the level progress from GameDataManager or, on first run, writes the
 * defaults and sets the DataInit flag. SaveData writes it back. playSound passes a sound index to
 * listeners through EventCtrl, and the score and time helpers update the UI referenced here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 游戏临时数据
public class GameTempData
{
  public static string userID = "";
  public static string userID32 = "";

  //提示和倒计时
  public static Animator[] anis = new Animator[2];
  /// <summary>
  /// Index 0 is the score text and index 1 the time or life text. Both must be assigned before the
  /// change helpers run.
  /// </summary>
  public static Text[] texts = new Text[2];
  public static Transform scorepanel;
  public static Transform Count_down;

  public static int trueNum = 0;

  public static bool isplaying = true;

  public static int cmpNum = 0;

  public static int curlevelNum = 0;

  public static int Accomplish_Level_Nums = 0;

  public static int playerSoundNum = 0;


  //通关了的关卡信息（记录每个关卡答案错误次数）
  public static int[] Accomplish_Level = new int[15];

  /// <summary>
  /// Per-level arrays indexed by curlevelNum, so curlevelNum must stay within 0..14.
  /// </summary>
  public static int[] percentage = new int[15];

  public static int[] score = new int[15];


  public static int[] Allpercentage = new int[5];

  //读取的文本
  public static Dictionary<string, string> textInfo = new Dictionary<string, string>();

  public static void playSound(int _index)
  {
    // The index is stored before dispatch, so PlaySound listeners read playerSoundNum rather than
    // receiving an argument.
    playerSoundNum = _index;
    EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
  }
  public static List<T> Shuffle<T>(List<T> original)
  {
    System.Random rm = new System.Random();
    int index = 0;
    T temp;

    for (int i = 0; i < original.Count; i++)
    {
      // Swaps slot i with one of slots i..Count-1 (Next excludes its upper bound). The list is
      // shuffled in place, and the same instance is returned.
      index = rm.Next(i, original.Count);
      if (index != i)
      {
        temp = original[i];
        original[i] = original[index];
        original[index] = temp;
      }
    }
    return original;
  }

  // 延迟执行
  public static IEnumerator DelayFuc(System.Action action, float delaySeconds)
  {
    // Only delays when driven by StartCoroutine; the action then runs once after delaySeconds.
    yield return new WaitForSeconds(delaySeconds);
    action();
  }
  /// <summary>
  /// 初始化本地数据
  /// </summary>
  public static void DataInit()
  {
    // First run stores the current in-memory defaults and sets the flag. Later runs replace the
    // arrays with the stored ones.
    if (GameDataManager.GetBool("DataInit"))
    {
      int day = System.DateTime.Now.Day;
      int dbDay = GameDataManager.GetInt("loadDay");
      Accomplish_Level_Nums = GameDataManager.GetInt("Accomplish_Level_Nums");
      Accomplish_Level = GameDataManager.GetIntArray("Accomplish_Level");
      percentage = GameDataManager.GetIntArray("percentage");
    }
    else
    {
      GameDataManager.SetInt("loadDay", System.DateTime.Now.Day);
      GameDataManager.SetInt("Accomplish_Level_Nums", Accomplish_Level_Nums);
      GameDataManager.SetIntArray("Accomplish_Level", Accomplish_Level);
      GameDataManager.SetIntArray("percentage", percentage);

      GameDataManager.SetBool("DataInit", true);
    }
  }

  public static void SaveData(bool _isReset = false)
  {
    if (_isReset)
    {
      // A reset zeroes the level count and per-level data, then calls itself without the flag so
      // the normal save path writes them. percentage is saved as it stands.
      Accomplish_Level_Nums = 0;

      Accomplish_Level = new int[15];
      SaveData();
      return;
    }

    GameDataManager.SetInt("Accomplish_Level_Nums", Accomplish_Level_Nums);
    GameDataManager.SetIntArray("Accomplish_Level", Accomplish_Level);
    GameDataManager.SetIntArray("percentage", percentage);
  }
  /// <summary>
  ///   //增加文本
  /// </summary>
  /// <param name="_text"></param>
  /// <param name="_score"></param>
  public static void AddScore(Text _text, int _score)
  {
    score[curlevelNum] += _score;
    _text.text = score[curlevelNum] + "";

    // The text's first child shows the gain. For example, _score 10 displays "+10".
    _text.transform.GetChild(0).GetComponent<Text>().text = "+" + _score;
  }

  public static void changeScore(int _score)
  {
    score[curlevelNum] += _score;
    texts[0].text = score[curlevelNum] + "";
    texts[0].transform.GetChild(0).GetComponent<Text>().text = "+" + _score;
    // Plays the animator state named "score" on anis[0].
    anis[0].Play("score");
  }

  public static void changeTimeorLife(int _index, bool isPlayAni = false, int _num = -1)
  {

    // Negative values are shown as 0. For example, -3 displays "0".
    if (_index < 0)
    {
      _index = 0;
    }
    texts[1].text = _index + "";
    if (isPlayAni)
    {
      // The countdown's second child shows _num, which defaults to -1 when no value is passed.
      Count_down.GetChild(1).GetComponent<Text>().text = _num + "";
      anis[1].Play("Count_down");
    }
  }

}
