/*
 * Runs a ten-question multiple-choice quiz across six UI pages: a start page (0), the question
 * page (1), a result page (2), an analysis page (4), an ad prompt page (5) and page 3, which is
 * opened from the ad prompt. OnStartGame resets the shared state and shows question 1. OnNextQus
 * advances and scores single-choice clicks, and OnNextBtn scores the two multi-select questions.
 * Those three handlers share currAnswerCount, MAnswers and playerPoint, so OnStartGame must run
 * before any answer is given. After question 10 the ad prompt appears, and ShowResPage maps the
 * score to one of four result images.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayboyUICtr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the active quiz controller; a later instance
    /// overwrites it.
    /// </summary>
    public static PlayboyUICtr Instance;
    public GameObject[] Pages;
    public GameObject[] AnalyseBtns;
    public GameObject nextBtn;

    public Transform BtnGourp;

    public Image ResInfo;
    public Sprite[] ResInfoSprites;

    public Image ResAnalyseInfo;
    public Sprite[] ResAnalyseInfoSprites;
    /// <summary>
    /// Index of the analysis image being shown; OnStartGame resets it to 0 and OnNextPage steps it.
    /// </summary>
    private int moreInfoIndex=0;

    public Text QusText;
    /// <summary>
    /// One-based number of the current question, from 1 to 10; it reaches 11 only after the last
    /// answer is scored.
    /// </summary>
    private int currAnswerCount = 1;
    /// <summary>
    /// Kept as a float so currAnswerCount / MaxCount is real division: question 3 fills the bar to
    /// 0.3, not 0.
    /// </summary>
    float MaxCount = 10;
    public Text numText;

    public Text selectedText;
    public Image progress;

    private string[] QusTexts = new string[] {
        "以下4位男生，谁更像渣男（多选）",
        "你现在来到了一个社交场合，已知以下4位男生中，隐藏着一个准备撩你的渣男，他对你的表现应该是怎样的（单选）",
        "你有4个潜在目标的微信，哪个目标的朋友圈出自顶级渣男？",
        "渣男一般找什么借口约女生（单选）",
        "以下那种行为，证明他是小渣（单选）",
        "下面哪句话会是小渣的承诺（单选）",
        "下渣男语录包含哪些（多选）",
        "分手时，小渣一般会怎么说？（单选）",
        "渣男在你的生活中比重越来越大，现在他成功混入了你的闺蜜圈，他会怎么和你的闺蜜们相处呢？（单选）",
        "用以下哪款手机软件的人是渣男的机率最大"
    }; 

    public Text point;
    private int playerPoint;

    public Text AnswerA;
    private string[] AnswerATexts = new string[] {
        "A：脏辫潮男嘻哈风",
        "A：毫不搭理，看都不看",
        "A：朋友圈都是夜店定位+潮牌", 
        "A：新电影有上映，一起去看吗？", 
        "A：一起吃AA", 
        "A：我们结婚吧", 
        "A：我好像爱上了这边森林",
        "A：有什么事都可以来找我，我们还是朋友",
        "A：好看的闺蜜微信全部加一遍",
        "A：陌陌"
    };

    public Text AnswerB;
    private string[] AnswerBTexts = new string[] {
        "B：不修边幅随意风",
        "B：热情礼貌，嘘寒问暖",
        "B：一年只发三条朋友圈：方向盘+手表+大牌",
        "B：想不想出来喝一杯？",
        "B：不让你看他手机",
        "B：你想要的什么我都给你",
        "B：暂停恋爱关系",
        "B：你和我分手，我就自杀",
        "B：是闺蜜的微信都加一遍，不管你好不好看",
        "B：百度云"
    };

    public Text AnswerC;
    private string[] AnswerCTexts = new string[] {
        "C：西装革履商务风",
        "C：眼神安全，让人放心",
        "C：分享旅游定位+宠物和健身",
        "C：周末有没有空，来看我游泳比赛？",
        "C：喝别的女生玩游戏",
        "C：以后工资卡你保管", 
        "C：你爱大海，我爱过你",
        "C：不分手行吗？求你了",
        "C：正常相处，没什么特别的呐",
        "C：B612"
    };

    public Text AnswerD;
    private string[] AnswerDTexts = new string[] {
        "D：干净整洁简约风",
        "D：没什么表现，对你和别人一样",
        "D：分享自己的工作日常",
        "D：肯德基上新品了，请你吃啊",
        "D：不轻易改变计划",
        "D：我会给你买个大大的房",
        "D：摸你的身体像摸我自己",
        "D：好，听你的", 
        "D：偶尔会像闺蜜们探听你的喜好",
        "D：抖音"
    };

    string[] selectedTexts = new string[] {
        "A","B","C","D"
    };

    /// <summary>
    /// Correct option for each question, with 1 to 4 meaning A to D; entries 0 and 6 are zero
    /// because questions 1 and 7 are scored in OnNextBtn instead.
    /// </summary>
    int[] AnswerIndexs = new int[] { 
        0,3,3,3,4,2,0,1,4,1
    };

    /// <summary>
    /// Tick state of options A to D on the multi-select questions, 1 for ticked and 0 otherwise.
    /// </summary>
    int[] MAnswers = new int[4];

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
        CallStarkSDK.Instance.ShowInterstitialAd();
        Pages[0].SetActive(true);
        Pages[1].SetActive(false);
        Pages[2].SetActive(false);
        Pages[3].SetActive(false);
        Pages[4].SetActive(false);
        Pages[5].SetActive(false);
    }

    public void OnStartGame()
    {
        UmengSDK.Instance.SetEnent("AllTextGameTestNum");
        for (int i = 0; i < 4; i++)
        {
            MAnswers[i] = 0;
            // Hides each option button's first child, its tick mark, so no ticks are left over
            // from the previous run.
            BtnGourp.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        selectedText.transform.parent.gameObject.SetActive(true);
        selectedText.text = "";
        nextBtn.SetActive(true);
        moreInfoIndex = 0;
        playerPoint = 0;
        currAnswerCount = 1;
        numText.text = currAnswerCount + "";
        progress.fillAmount = currAnswerCount / MaxCount;
        QusText.text = QusTexts[0];
        Pages[0].SetActive(false);
        Pages[1].SetActive(true);
        QusText.text = QusTexts[0];
        AnswerA.text = AnswerATexts[0];
        AnswerB.text = AnswerBTexts[0];
        AnswerC.text = AnswerCTexts[0];
        AnswerD.text = AnswerDTexts[0];
    }

    public void OnRePlay()
    {
        InitGame();
    }

    public void OnSaveRes()
    {
        CallStarkSDK.Instance.SavePic("MyProperty", "MyScreenshots", false);
    }

    public void OnLookRes()
    {
        Pages[3].SetActive(true);
        Pages[5].SetActive(false);
    }

    public void OnLookInfo()
    {
        Pages[2].SetActive(false);
        Pages[4].SetActive(true);
        ResAnalyseInfo.sprite = ResAnalyseInfoSprites[moreInfoIndex];
        ResAnalyseInfo.SetNativeSize();
        AnalyseBtns[0].SetActive(true);
        AnalyseBtns[1].SetActive(false);
        AnalyseBtns[2].SetActive(false);
    }

    public void OnNextBtn()
    {
        //多选判断
        int tickedCount = 0;
        for (int i = 0; i < 4; i++)
        {
            tickedCount += MAnswers[i];
        }
        // A multi-select question earns 10 points only when all four options are ticked; any fewer
        // earns nothing.
        if (tickedCount == 4)
        {
            playerPoint += 10;
        }
        // Advances with isNext true, so no button lookup or single-choice scoring happens;
        // MAnswers is cleared afterwards so the next multi-select question starts empty.
        OnNextQus(true);
        for (int i = 0; i < 4; i++)
        {
            MAnswers[i] = 0;
        }
    }

    void ShowSelectText()
    {
        string[] result = new string[4];
        for (int i = 0; i < 4; i++)
        {
            if (MAnswers[i] == 1)
            {
                result[i] = selectedTexts[i];
            }
            else
            {
                result[i] = "";
            }
        }
        // Joins the letters in A to D order, so ticking C and then A shows "AC".
        selectedText.text = result[0] + result[1] + result[2] + result[3];
    }

    public void OnNextQus(bool isNext = false)
    {
        int i = 0;
        if (!isNext)
        {
            // Option buttons must carry their option number after an underscore, so a name ending
            // in "_3" gives i = 3 for option C.
            GameObject target = EventSystem.current.currentSelectedGameObject;
            string[] split = target.transform.name.Split('_');
            i = int.Parse(split[1]);

            // On the multi-select questions a click only toggles the tick and the matching
            // MAnswers entry and then returns without advancing; nextBtn moves on instead.
            if (currAnswerCount == 1 || currAnswerCount == 7)
            {
                if (target.transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    target.transform.GetChild(0).gameObject.SetActive(false);
                    MAnswers[i - 1] = 0;
                }
                else
                {
                    target.transform.GetChild(0).gameObject.SetActive(true);
                    MAnswers[i - 1] = 1;
                }
                ShowSelectText();
                return;
            }
        }

        currAnswerCount++;
        numText.text = currAnswerCount + "";
        progress.fillAmount = currAnswerCount / MaxCount;

        if (!isNext)
        {
            // The count has already moved on, so currAnswerCount - 2 indexes the question just
            // answered. For example, answering question 2 with option 3 makes the count 3;
            // AnswerIndexs[1] is 3, so 10 points are added.
            if (i == AnswerIndexs[currAnswerCount - 2])
            {
                playerPoint += 10;
            }
        }
        // A count of 11 means question 10 was answered, so the quiz ends with at most 100 points.
        if (currAnswerCount == 11)
        {
            Debug.Log("playerPoint=" + playerPoint);
            ShowLookAd();
            return;
        }

        // Question 7 is multi-select and needs the next button and the selection readout; every
        // other question advances on a single click.
        if (currAnswerCount == 7)
        {
            nextBtn.SetActive(true);
            selectedText.transform.parent.gameObject.SetActive(true);
            selectedText.text = "";
        }
        else
        {
            selectedText.transform.parent.gameObject.SetActive(false);
            selectedText.text = "";
            nextBtn.SetActive(false);
        }
        QusText.text = QusTexts[currAnswerCount - 1];
        AnswerA.text = AnswerATexts[currAnswerCount - 1];
        AnswerB.text = AnswerBTexts[currAnswerCount - 1];
        AnswerC.text = AnswerCTexts[currAnswerCount - 1];
        AnswerD.text = AnswerDTexts[currAnswerCount - 1];

        // Clears all four tick marks so the new question starts unticked.
        for (int j = 0; j < 4; j++)
        {
            BtnGourp.GetChild(j).GetChild(0).gameObject.SetActive(false);
        }
    }

    public void OnLookAd()
    {
        Debug.Log("OnLookAd");
        // A rewarded video plays only on Android; both its completion and error callbacks go on to
        // the result page, and other platforms go there directly.
        if (Application.platform == RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor)
        {
            CallStarkSDK.Instance.ShowVideoAd(()=>{
                
                Debug.Log("视频播放完成");
                ShowResPage();
            }, (string errCode, string errMsg) =>
            {
                Debug.Log(errCode + "-播放视频错误-" + errMsg);
                ShowResPage();
            });
        }
        else
        {
            Debug.Log("OnLookAd Go.........");
            ShowResPage();
        }
    }

    public void OnColseAdBtn()
    {
        InitGame();
    }

    public void OnNextPage()
    {

        moreInfoIndex++;
        ResAnalyseInfo.sprite = ResAnalyseInfoSprites[moreInfoIndex];
        ResAnalyseInfo.SetNativeSize();
        // After the fifth analysis image (index 4), the next button is swapped for the two end
        // buttons.
        if (moreInfoIndex == 4)
        {
            AnalyseBtns[0].SetActive(false);
            AnalyseBtns[1].SetActive(true);
            AnalyseBtns[2].SetActive(true);
        }
    }

    private void ShowLookAd()
    {
        CallStarkSDK.Instance.ShowInterstitialAd();
        Pages[1].SetActive(false);
        Pages[5].SetActive(true);
    }

    private void ShowResPage()
    {
        UmengSDK.Instance.SetEnent("AllTextGameLookResNum");
        CallStarkSDK.Instance.ShowInterstitialAd();
        Pages[1].SetActive(false);
        Pages[2].SetActive(true);
        Pages[5].SetActive(false);
        point.text = playerPoint + "分";
        //分配渣男等级
        int index = 0;
        // Score bands pick the result image: below 30 gives 0, 30 to 59 gives 1, 60 to 89 gives 2,
        // and 90 or more gives 3. For example, 70 points shows image 2.
        if (30 <= playerPoint && playerPoint < 60)
        {
            index = 1;
        }
        if (60 <= playerPoint && playerPoint < 90)
        {
            index = 2;
        }
        if (playerPoint >= 90)
        {
            index = 3;
        }
        ResInfo.sprite = ResInfoSprites[index];
        ResInfo.SetNativeSize();
    }
}
