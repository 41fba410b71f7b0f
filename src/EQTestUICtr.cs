/*
 * Runs a six-question quiz with three answers per question and shows one of five result pages with
 * star ratings. InitGame resets the pages to the start page each time the object is enabled.
 * OnStartGame shuffles the question order and clears the stored answers. Answers come in one of
 * two ways: OnNextQus steps through the questions one at a time, and OnNextQus2 records answers
 * from a page where every question is shown at once. When all six are answered, both paths pick
 * resIndex and open the ad page. OnLookAd or OnNextRes then calls ShowResPage, which fills the
 * detail images and stars for that index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 情商测试游戏
/// </summary>
public class EQTestUICtr : MonoBehaviour
{
  /// <summary>
  /// Set in Awake, so it holds the last enabled instance and is null before any Awake has run.
  /// </summary>
  public static EQTestUICtr Instance;
  //页面集合
  public GameObject[] Pages;
  //星级
  public GameObject StarGroup1;
  public GameObject StarGroup2;
  //下一个结果按钮
  public GameObject NextResBtn;
  //查看详情按钮
  public GameObject LookInfoBtn;
  //返回主页按钮
  public GameObject BackToMainBtn;
  //保存截图按钮
  public GameObject SaveResBtn;
  //结果页详情
  public Image[] ResInfos;

  //详情图片
  public Sprite[] ResInfoSprites1;
  public Sprite[] ResInfoSprites2;

  public Text QusText;//问题文本
  public Text numText;//计数器
  public Image progress;//进度条
  public Text AnswerA;//回答a
  public Text AnswerB;//回答b
  public Text AnswerC;//回答c

  /// <summary>
  /// Holds the shuffled question order and is never reset to 0..5, so each new shuffle starts from
  /// the previous game's order.
  /// </summary>
  public int[] QusTextIndexs = new int[6] { 0, 1, 2, 3, 4, 5 };
  /// <summary>
  /// One-based number of the question on screen; it reaches 7 once the sixth answer is recorded.
  /// </summary>
  private int currAnswerCount = 1;
  /// <summary>
  /// A float so that currAnswerCount / MaxCount divides as floats; with an int divisor, 1/6 would
  /// give 0.
  /// </summary>
  private float MaxCount = 6.0f;
  /// <summary>
  /// QusTexts and the three answer arrays are parallel, so one index selects a question together
  /// with its three answers.
  /// </summary>
  private string[] QusTexts = new string[6]
  {
    "你对自己的性格类型有比较清晰的了解吗？",
    "你常常会被一些无谓的小事困扰吗？",
    "你是否对人对事不喜欢深思熟虑，主张“跟着感觉走”？",
    "无论工作还是生活，你都能和大家相处的很好吗？",
    "当身边的朋友发生了很尴尬的事情时，你会？",
    "当遇到意想不到的突发事件时，你能够冷静应对吗？"
  };
  private string[] AnswerATexts = new string[6]
  {
    "很了解",
    "是的",
    "是的",
    "是的",
    "假装没有看见",
    "可以"
  };
  private string[] AnswerBTexts = new string[6]
  {
    "不太了解",
    "偶尔",
    "偶尔",
    "不是",
    "转移话题",
    "不可以"
  };
  private string[] AnswerCTexts = new string[6]
  {
    "并不了解",
    "不会",
    "从不",
    "不一定",
    "忍不住哈哈大笑",
    "不确定"
  };
  //回答选择结果
  public string[] selectTextIndexs = new string[6] { "0", "0", "0", "0", "0", "0" };
  /// <summary>
  /// Option chosen for each slot; the result logic counts values 1, 2 and 3, and 1 is the reset
  /// default.
  /// </summary>
  public int[] selectTargetIndexs = new int[6] { 1, 1, 1, 1, 1, 1 };
  //结果
  int resIndex;
  private void Awake()
  {
    Instance = this;
  }
  private void OnEnable()
  {
    InitGame();
  }
  public void InitGame()
  {
    // Also used by the back, replay and close-ad handlers, so each of them returns to page 0 with
    // the other four pages hidden.
    CallStarkSDK.Instance.ShowInterstitialAd();
    Pages[0].SetActive(true);
    Pages[1].SetActive(false);
    Pages[2].SetActive(false);
    Pages[3].SetActive(false);
    Pages[4].SetActive(false);
  }
  /// <summary>
  /// 开始游戏
  /// </summary>
  public void OnStartGame()
  {
    UmengSDK.Instance.SetEnent("AllTextGameTestNum");
    Pages[0].SetActive(false);
    Pages[1].SetActive(true);
    LookInfoBtn.SetActive(true);
    SaveResBtn.SetActive(true);
    NextResBtn.SetActive(false);
    BackToMainBtn.SetActive(false);
    currAnswerCount = 1;
    numText.text = currAnswerCount.ToString();
    // Shows the first step of the progress bar: 1 / 6.0 ≈ 0.167.
    progress.fillAmount = currAnswerCount / MaxCount;
    //问题数组随机
    for (int i = 0; i < QusTextIndexs.Length; i++)
    {
      int temp = QusTextIndexs[i];
      // The swap slot is drawn from the whole array, because the int overload of Random.Range
      // excludes its upper bound. For example, i = 0 and rand = 4 swaps the first and fifth
      // entries.
      int rand = Random.Range(0, QusTextIndexs.Length);
      QusTextIndexs[i] = QusTextIndexs[rand];
      QusTextIndexs[rand] = temp;
    }
    // Slot 0 of the shuffled order becomes the first question shown.
    QusText.text = QusTexts[QusTextIndexs[0]];
    AnswerA.text = AnswerATexts[QusTextIndexs[0]];
    AnswerB.text = AnswerBTexts[QusTextIndexs[0]];
    AnswerC.text = AnswerCTexts[QusTextIndexs[0]];
    for (int i = 0; i < 6; i++)
    {
      // "0" marks a slot as unanswered for OnNextQus2's completeness check.
      selectTextIndexs[i] = "0";
      selectTargetIndexs[i] = 1;
    }

  }
  /// <summary>
  /// 返回主界面
  /// </summary>
  public void OnBackToMain()
  {
    InitGame();
  }
  /// <summary>
  /// 保存结果
  /// </summary>
  public void OnSaveRes()
  {
    CallStarkSDK.Instance.SavePic("MyProperty", "MyScreenshots", false);
  }
  /// <summary>
  /// 查看结果
  /// </summary>
  public void OnLookRes()
  {
    Pages[3].SetActive(true);
    Pages[4].SetActive(false);
  }
  /// <summary>
  /// 查看详情
  /// </summary>
  public void OnLookInfo()
  {
    LookInfoBtn.SetActive(false);
    SaveResBtn.SetActive(false);
    NextResBtn.SetActive(true);
    BackToMainBtn.SetActive(true);
  }
  /// <summary>
  /// 下一个结果
  /// </summary>
  public void OnNextRes()
  {
    resIndex++;
    if (resIndex > 4)
    {
      resIndex = 0;
    }
    ShowResPage(resIndex);
  }
  /// <summary>
  /// 下一个问题
  /// </summary>
  public void OnNextQus()
  {
    // Reads the chosen option from the clicked button's name, taking the part after the first '_'.
    // A name such as A_2 gives 2. int.Parse throws if that part is missing or not a number.
    string[] split = EventSystem.current.currentSelectedGameObject.transform.name.Split('_');
    //获取当前下标
    int index = int.Parse(split[1]);
    //记录选择
    selectTargetIndexs[currAnswerCount - 1] = index;
    currAnswerCount++;
    // After the sixth answer the count is 7, which ends the quiz. Any smaller count shows the next
    // question instead.
    if (currAnswerCount == 7)
    {
      //计算结果
      int gj = 0;
      int op = 0;
      int qg = 0;
      for (int i = 0; i < 6; i++)
      {
        // Tallies how many times each option 1, 2 and 3 was picked across the six slots.
        if (selectTargetIndexs[i] == 1)
        {
          gj++;
        }
        if (selectTargetIndexs[i] == 2)
        {
          op++;
        }
        if (selectTargetIndexs[i] == 3)
        {
          qg++;
        }
      }
      // Six identical answers give a fixed result: all 1s give 0, all 2s give 1 and all 3s give 2.
      // Any mix picks a random index from 0 to 4.
      if (gj == 6)
      {
        resIndex = 0;
        ShowLookAd();
      }
      else if (op == 6)
      {
        resIndex = 1;
        ShowLookAd();
      }
      else if (qg == 6)
      {
        resIndex = 2;
        ShowLookAd();
      }
      else
      {
        resIndex = Random.Range(0, 5);
        ShowLookAd();
      }
    }
    else
    {
      // Uses the shuffled order for the next question. At count 2, the code shows
      // QusTextIndexs[1].
      QusText.text = QusTexts[QusTextIndexs[currAnswerCount - 1]];
      AnswerA.text = AnswerATexts[QusTextIndexs[currAnswerCount - 1]];
      AnswerB.text = AnswerBTexts[QusTextIndexs[currAnswerCount - 1]];
      AnswerC.text = AnswerCTexts[QusTextIndexs[currAnswerCount - 1]];
      numText.text = currAnswerCount.ToString();
      // For example, count 3 fills the bar to 0.5.
      progress.fillAmount = currAnswerCount / MaxCount;
    }
  }
  /// <summary>
  /// 提交数据
  /// </summary>
  public void OnNextQus2()
  {
    // Used where all six questions share one page. The button's parent is named with the one-based
    // question number, and the button is named with the option, both after '_'.
    GameObject go = EventSystem.current.currentSelectedGameObject;
    //获取题目下标
    int parentIndex = int.Parse(go.transform.parent.name.Split('_')[1]);
    int targetIndex = int.Parse(go.transform.name.Split('_')[1]);
    //记录已答题
    selectTargetIndexs[parentIndex - 1] = targetIndex;
    // Marks this question as answered, so re-clicking a question only overwrites its answer.
    selectTextIndexs[parentIndex - 1] = "1";
    //更改ui
    for (int j = 0; j < go.transform.parent.childCount; j++)
    {
      // Hides every option of this question by setting alpha 0, then shows only the clicked one at
      // alpha 1.
      go.transform.parent.GetChild(j).GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }
    go.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    //检查数据
    for (int i = 0; i < 6; i++)
    {
      // Returns at the first unanswered slot. Reaching i == 5 therefore means all six slots are
      // answered.
      if (selectTextIndexs[i] == "0")
      {
        return;
      }
      else if (i == 5)
      {
        //交卷了
        Debug.Log("交卷了");
        //计算结果
        int gj = 0;
        int op = 0;
        int qg = 0;
        for (int m = 0; m < 6; m++)
        {
          if (selectTargetIndexs[m] == 1)
          {
            gj++;
          }
          if (selectTargetIndexs[m] == 2)
          {
            op++;
          }
          if (selectTargetIndexs[m] == 3)
          {
            qg++;
          }
        }
        // Here all 1s give 3, all 2s give 2 and all 3s give 1. Any mix is random from 0 to 4.
        if (gj == 6)
        {
          resIndex = 3;
          ShowLookAd();
        }
        else if (op == 6)
        {
          resIndex = 2;
          ShowLookAd();
        }
        else if (qg == 6)
        {
          resIndex = 1;
          ShowLookAd();
        }
        else
        {
          resIndex = Random.Range(0, 5);
          ShowLookAd();
        }
      }
    }
  }
  public void OnRePlay()
  {
    InitGame();
  }
  public void OnColseAdBtn()
  {
    InitGame();
  }
  public void OnLookAd()
  {
    //检测是否为审核版本
    if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
    {
      // On Android the result page opens only after the video ad's completion or error callback,
      // and both callbacks show it. Other platforms show it at once.
      CallStarkSDK.Instance.ShowVideoAd(() =>
      {
        //播放完成
        Debug.Log("视频播放完成");
        ShowResPage(resIndex);
      }, (errCode, errMsg) =>
      {
        //播放出错
        Debug.Log(errCode + "-播放视频错误-" + errMsg);
        ShowResPage(resIndex);
      });
    }
    else
    {
      ShowResPage(resIndex);
    }
  }
  //显示广告页
  private void ShowLookAd()
  {
    // The ad page, Pages[4], sits between answering and the result page until OnLookAd runs.
    CallStarkSDK.Instance.ShowInterstitialAd();
    Pages[1].SetActive(false);
    Pages[4].SetActive(true);
  }
  //显示结果页
  private void ShowResPage(int resIndex)
  {
    // Logs the view event and shows an interstitial each time a result is displayed, including
    // each OnNextRes step.
    UmengSDK.Instance.SetEnent("AllTextGameLookResNum");
    CallStarkSDK.Instance.ShowInterstitialAd();
    Pages[1].SetActive(false);
    Pages[2].SetActive(true);
    Pages[4].SetActive(false);
    //显示详情
    ResInfos[0].sprite = ResInfoSprites1[resIndex];
    ResInfos[1].sprite = ResInfoSprites2[resIndex];
    // Each result sets both star groups. For example, index 3 shows 3 stars in group 1 and 4 in
    // group 2.
    switch (resIndex)
    {
      case 0:
        SetStar(2, StarGroup1);
        SetStar(1, StarGroup2);
        break;
      case 1:
        SetStar(2, StarGroup1);
        SetStar(2, StarGroup2);
        break;
      case 2:
        SetStar(3, StarGroup1);
        SetStar(3, StarGroup2);
        break;
      case 3:
        SetStar(3, StarGroup1);
        SetStar(4, StarGroup2);
        break;
      case 4:
        SetStar(4, StarGroup1);
        SetStar(5, StarGroup2);
        break;
    }

  }
  /// <summary>
  /// 设置星级
  /// </summary>
  /// <param name="count"></param>
  /// <param name="go"></param>
  private void SetStar(int count, GameObject go)
  {
    // The group must have at least five children. The first count children are shown and the rest
    // are hidden, so count 2 shows children 0 and 1.
    for (int i = 0; i < 5; i++)
    {
      if (i < count)
      {
        go.transform.GetChild(i).gameObject.SetActive(true);
      }
      else
      {
        go.transform.GetChild(i).gameObject.SetActive(false);
      }
    }
  }
}
