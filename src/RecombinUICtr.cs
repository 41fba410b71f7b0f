/*
 * Runs a six-question quiz across five pages: Pages[0] is the start page, Pages[1] the questions,
 * Pages[2] the results, and Pages[4] the page shown before the result. OnStartGame shuffles the
 * question order and resets the answers. OnNextQus records each chosen answer from the button name
 * and, after the sixth answer, picks resIndex. OnLookAd and OnNextRes then display the result
 * sprites for resIndex. OnStartGame must run before OnNextQus, because the two share
 * currAnswerCount, QusTextIndexs and selectTargetIndexs.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RecombinUICtr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one referenced.
    /// </summary>
    public static RecombinUICtr Instance;

    public GameObject[] Pages;
    public GameObject NextResBtn, LookInfoBtn, BackToMainBtn, SaveResBtn;
    public Text[] Answers;
    public Text QusText, numText;
    public Image progress;
    public Image[] ResInfos;
    public Sprite[] ResInfoSprites1, ResInfoSprites2,  ResInfoSprites4;

    void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        InitGame();
    }

    /// <summary>
    /// Permutation of question slots. One index selects from QusTexts and from all three answer
    /// arrays, so the four arrays must stay the same length and in matching order.
    /// </summary>
    public int[] QusTextIndexs = new int[] { 0, 1, 2, 3, 4, 5 };

    string[] QusTexts = new string[]{
        "你曾经最爱的前任却突然得重病住院了，对方要求你去医院看望他，你的第一反应是？",
        "假如你的手机坏了，而你的现任拿去修理，发现了里面有很多你与前任的亲密照，你的第一反应是？",
        "假如在梦中，你看见你的前任被刀刺伤，躺在病床上一动不动，你的第一反应是？",
        "假如你的另一半突然生气地要求你不许与某些异性走得太近，而今晚你的前任却约了你谈生意，你的第一反应是？",
        "假如你的前任突然打电话给你的现任，而你的现任脸色十分难看，你的第一反应是？",
        "假如你与另一半分手了，而你的前任也刚好分手，对方突然向你示爱，你的第一反应是？",
    };

    string[] AnswerTexts1 = new string[]{
        "不会理会对方",
        "现任会生气",
        "马上报警",
        "不会去见前任",
        "前任辱骂现任",
        "对方在玩你",
    };

    string[] AnswerTexts2 = new string[]{
        "与另一半一起去看",
        "要求现任将照片删除",
        "因害怕而不敢出声",
        "另一半十分小气",
        "前任爆出你的某些秘密",
        "对方只是寂寞而已",
    };

    string[] AnswerTexts3 = new string[]{
        "自己偷偷跑去看望",
        "偷偷保存照片",
        "毫不犹豫跑上前看对方",
        "毫不犹豫跑去见前任",
        "私下找前任问清楚情况",
        "主动与对方在一起",
    };

    /// <summary>
    /// Answer chosen for each question, taken from the button name. Only the values 1, 2 and 3
    /// affect the scoring.
    /// </summary>
    public int[] selectTargetIndexs = new int[] { 1, 1, 1, 1, 1, 1 };
    /// <summary>
    /// The 1-based number of the question on screen; it reaches 7 once all six questions are
    /// answered.
    /// </summary>
    int currAnswerCount = 1;
    /// <summary>
    /// Runs on every enable and from replay and back-to-main, leaving only Pages[0] visible. It
    /// does not reset the quiz counters; OnStartGame does that.
    /// </summary>
    public void InitGame()
    {
        CallStarkSDK.Instance.ShowInterstitialAd();
        Pages[0].SetActive(true);
        Pages[1].SetActive(false);
        Pages[2].SetActive(false);
        Pages[3].SetActive(false);
        Pages[4].SetActive(false);
    }

    public void OnStartGame()
    {
        UmengSDK.Instance.SetEnent("AllTextGameTestNum");

        Pages[0].SetActive(false);
        Pages[1].SetActive(true);

        LookInfoBtn.SetActive(true);
        SaveResBtn.SetActive(true);
        NextResBtn.SetActive(false);

        currAnswerCount = 1;

        numText.text = currAnswerCount.ToString();
        // For example, question 1 fills the bar to 1/6 and question 6 fills it completely.
        progress.fillAmount = currAnswerCount / 6f;

        //打乱重排
        for (int i = 0; i < QusTextIndexs.Length; i++)
        {
            // Each position is swapped with a random one from the whole array, so the contents
            // stay a permutation of 0–5. Because the array is never reset, each shuffle starts
            // from the previous run's order.
            int p = QusTextIndexs[i];//当前索引位置的数据
            int j = UnityEngine.Random.Range(0, QusTextIndexs.Length);
            QusTextIndexs[i] = QusTextIndexs[j];
            QusTextIndexs[j] = p;
            //当前索引和其他替换后,重新赋值数据到当前索引位置
        }
        QusText.text = QusTexts[QusTextIndexs[0]];
        Answers[0].text = AnswerTexts1[QusTextIndexs[0]];
        Answers[1].text = AnswerTexts2[QusTextIndexs[0]];
        Answers[2].text = AnswerTexts3[QusTextIndexs[0]];

        //初始化目标类型数据
        for (int i = 0; i < 6; i++)
        {
            // Every answer defaults to 1 until the player picks one.
            selectTargetIndexs[i] = 1;
        }
    }

    public void OnRePlay()
    {
        InitGame();
    }

    public void OnLookInfo()
    {
        LookInfoBtn.SetActive(false);
        SaveResBtn.SetActive(false);
        NextResBtn.SetActive(true);
        BackToMainBtn.SetActive(true);
    }

    public void OnSaveRes()
    {
        CallStarkSDK.Instance.SavePic("MyProperty", "MyScreenshots", false);
    }

    public void OnLookRes()
    {
        Pages[3].SetActive(true);
        Pages[4].SetActive(false);
    }

    public void OnBackToMain()
    {
        InitGame();
    }

    int resIndex = 0;
    /// <summary>
    /// 下一张结果
    /// </summary>
    public void OnNextRes()
    {
        // Cycles through 0–4 and wraps from 4 back to 0, so each result sprite array needs at
        // least five entries.
        resIndex++;
        if (resIndex > 4)
        {
            resIndex = 0;
        }
        ShowResPage(resIndex);
    }

    public void OnLookAd()
    {
        // The video ad runs only on Android; other platforms show the result directly. The success
        // and error callbacks both show the result, so a failed ad never blocks it.
        if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            CallStarkSDK.Instance.ShowVideoAd(() => {
                Debug.Log("视频播放完成");
                ShowResPage(resIndex);
            }, (errCode, errMsg) => {
                Debug.Log(errCode + "-播放视频错误-" + errMsg);
                ShowResPage(resIndex);
            });
        }
        else
        {
            ShowResPage(resIndex);
        }
    }

    /// <summary>
    /// 下一道题
    /// </summary>
    public void OnNextQus()
    {
        // A button named "Answer_2" records 2 in the slot for the current question, before the
        // counter advances.
        string[] split = EventSystem.current.currentSelectedGameObject.transform.name.Split('_');
        int targetIndex = int.Parse(split[1]);
        selectTargetIndexs[currAnswerCount - 1] = targetIndex;
        currAnswerCount++;
        // The counter reaches 7 right after the sixth answer is stored, which ends the quiz.
        if (currAnswerCount == 7)
        {
            int attackCount = 0, defenseCount = 0, balanceCount = 0;
            for (int i = 0; i < 6; i++)
            {
                if (selectTargetIndexs[i] == 1)
                {
                    attackCount++;
                }
                if (selectTargetIndexs[i] == 2)
                {
                    defenseCount++;
                }
                if (selectTargetIndexs[i] == 3)
                {
                    balanceCount++;
                }
            }
            // Only unanimous answers fix the result: all 1s give 0, all 2s give 1, and all 3s give
            // 2. Mixed answers such as 1,1,2,1,3,1 draw a random index from 0 to 4, since the
            // integer Range excludes its upper bound.
            if (attackCount == 6)
            {
                resIndex = 0;
                ShowLookAd();
                return;
            }
            else if (defenseCount == 6)
            {
                resIndex = 1;
                ShowLookAd();
                return;
            }
            else if (balanceCount == 6)
            {
                resIndex = 2;
                ShowLookAd();
                return;
            }
            else
            {
                resIndex = UnityEngine.Random.Range(0, 5);
                ShowLookAd();
            }
        }
        else
        {
            // The counter has already advanced, so subtracting 1 gives the zero-based slot of the
            // next question. For example, after the first answer the count is 2 and
            // QusTextIndexs[1] is shown.
            QusText.text = QusTexts[QusTextIndexs[currAnswerCount - 1]];
            Answers[0].text = AnswerTexts1[QusTextIndexs[currAnswerCount - 1]];
            Answers[1].text = AnswerTexts2[QusTextIndexs[currAnswerCount - 1]];
            Answers[2].text = AnswerTexts3[QusTextIndexs[currAnswerCount - 1]];

            numText.text = currAnswerCount.ToString();
            progress.fillAmount = currAnswerCount / 6f;
        }
    }


    /// <summary>
    /// Swaps the question page for Pages[4]; the result is displayed only later, through OnLookAd.
    /// </summary>
    void ShowLookAd()
    {

        CallStarkSDK.Instance.ShowInterstitialAd();
        Pages[1].SetActive(false);
        Pages[4].SetActive(true);
    }

    /// <summary>
    /// The parameter hides the field of the same name. One index picks the matching entry from all
    /// three sprite arrays.
    /// </summary>
    void ShowResPage(int resIndex)
    {
        UmengSDK.Instance.SetEnent("AllTextGameLookResNum");

        CallStarkSDK.Instance.ShowInterstitialAd();

        Pages[0].SetActive(false);
        Pages[1].SetActive(false);
        Pages[2].SetActive(true);
        // Pages[3] is left unchanged here; OnLookRes is what shows it.
        Pages[4].SetActive(false);

        ResInfos[0].sprite = ResInfoSprites1[resIndex];
        ResInfos[1].sprite = ResInfoSprites2[resIndex];
        ResInfos[2].sprite = ResInfoSprites4[resIndex];
    }
}
