/*
 * Runs a branching yes/no quiz that ends in one of seven illustrated results, switching among the
 * five pages in Pages. OnStartGame restarts the walk at the first question. Each answer click goes
 * through OnNextQus, which looks up the next question in the Yes or No target table. Once a target
 * of 101 or more is reached, OnNextQus stores the result number in resIndex and opens the
 * transition page. OnLookRes and OnLookAd then lead, after a rewarded video on Android, to
 * ShowResPage, which fills the result images from resIndex, and OnNextRes steps through the other
 * results.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class LoveUICtr : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach the most recently awakened controller statically.
	/// </summary>
	public static LoveUICtr Instance;
	//五个页面---0是开始页面--1是答题问题页面---2是结果页面--3是选择看结果界面--4是过度页面
	public GameObject[] Pages;
	/// <summary>
	/// Layout container of the result page; ShowResPage resets its position and spacing for each
	/// result shown.
	/// </summary>
	public GameObject ScrollViewContent;

	public GameObject NextResBtn;
	public GameObject LookInfoBtn;
	public GameObject BackToMainBtn;
	public GameObject SaveResBtn;

	/// <summary>
	/// ResTipsSprites, ResInfoSprites and ResInfoSprites2 are all indexed by resIndex, so each
	/// needs entries for results 0 to 6.
	/// </summary>
	public Image ResTips;
	public Sprite[] ResTipsSprites;

	public Image ResInfo;
	public Sprite[] ResInfoSprites;

	public Image ResInfo2;
	public Sprite[] ResInfoSprites2;

	public Text QusText;
	public Text numText;

	public Text YesText;
	public Text NoText;

	public Image progress;

	private string[] QusTexts = new string[] { "喜欢一个人，你会主动去追。", "你的文科成绩比数理好。", "两个人单独约会很无聊，带着情人跟朋友一起吃饭唱歌，比较high。",
	"浪漫的情人节，你向往的二人世界的渡假地点是哪?", "对方的炒饭能力，会影响你的热情。", "你是个有运动习惯的美人。", "觉得自己的咪咪还不够大。", "每年一定要去旅行，不然生活会窒息。",
	"下面哪一种颜色组合你比较喜欢?", "丑男的炒饭能力通常比帅哥好。", "你喜欢下面哪一种早餐组合?", "你觉得下面哪一种宝石能守护爱情?",
	"截至目前为止，已经谈过三次以上的恋爱(包含三次)。", "你穿裤子的时候比裙子多。", "你很介意对方的卫生习惯。", "你能记得五个以上的手机号码。", "你的臀围超过三十六吋。",
	"你是家里的幺女，或是独生女。", "你喜欢恐怖片胜过动作片。", "你有理财记帐的习惯。", "你吃不胖。", "你喜欢穿色彩鲜艳的衣服。", "你相信一见锺情绝对跟外表的美丑有关。",
	"只要自己看上的鞋子，就算不合脚，也会买来穿。", "你是个柔软美人，弯下腰的时候，手指可以碰到脚趾头哩。", "只要是喜欢的，一定要想办法得到。", "相信星座与算命。" };

	private string[] AnswerTexts = new string[] {"幽静山谷中的雅致民宿", "仲夏海滩旁的精品旅馆",//0-1
	"宝蓝色搭配亮银色", "粉红色搭配浅紫色",//2-3
	"炒蛋、香肠、可颂面包搭配柳橙汁", "云吞面、可口小菜搭配冰豆浆",//4-5
	"粉色碧玺", "土耳其石"//6-7
	};

	/// <summary>
	/// 1-based number of the question on screen; it feeds numText and the progress bar.
	/// </summary>
	private int currAnswerCount = 1;
	/// <summary>
	/// Kept as a float so the fill ratio uses float division, e.g. 3 / 7f gives about 0.43.
	/// </summary>
	private float MaxCount = 7;

	/// <summary>
	/// 1-based number of the next question, or a result code of 101 or more, as read from the
	/// target tables.
	/// </summary>
	private int nextIndex = 2;


	/// <summary>
	/// Indexed by the 0-based current question. Entries up to 27 are 1-based question numbers.
	/// Entries from 101 up end the quiz with result value minus 101, so 102 gives result 1.
	/// </summary>
	private int[] AnswerYesTargets  = new int[] { 2, 4, 5, 7, 8, 9, 11, 12, 13, 14, 16, 17, 18, 19, 20, 22, 23, 24, 25, 26, 27, 102, 102, 103, 105, 106, 106 };//选择YES对于的下一道题
	private int[] AnswerNoTargets = new int[] { 3, 5, 6, 8, 9, 10, 12, 13, 14, 15, 17, 18, 19, 20, 21, 23, 24, 25, 26, 27, 107, 101, 103, 104, 104, 105, 107 };//选择NO对于的下一道题
	/// <summary>
	/// Spacing per result 0 to 6, applied negated so the result images are pulled closer together
	/// in the layout.
	/// </summary>
	private int[] ScrollViewContentSpace = new int[] { 360, 450, 360, 440, 520, 580, 500 };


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
		// Reached from OnEnable, OnRePlay and OnColseAdBtn, so every return to the start page also
		// requests an interstitial ad.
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
		LookInfoBtn.SetActive(true);
		SaveResBtn.SetActive(true);
		NextResBtn.SetActive(false);
		BackToMainBtn.SetActive(false);

		// Labels are reset because the previous run may have ended on a question with custom
		// answer texts.
		currIndex = 0;

		currAnswerCount = 1;
		YesText.text = "Yes";
		YesText.fontSize = 52;
		NoText.text = "No";
		NoText.fontSize = 52;

		numText.text = currAnswerCount.ToString();
		progress.fillAmount = currAnswerCount / MaxCount;
		QusText.text = QusTexts[0];
		Pages[0].SetActive(false);
		Pages[1].SetActive(true);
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
		Pages[4].SetActive(false);
	}
	public void OnLookInfo()
	{
		LookInfoBtn.SetActive(false);
		SaveResBtn.SetActive(false);
		NextResBtn.SetActive(true);
		BackToMainBtn.SetActive(true);
	}
	public void OnNextRes()
	{
		// Steps through all seven results, wrapping from 6 back to 0.
		resIndex++;
		if (resIndex > 6)
		{
			resIndex = 0;
		}
		ShowResPage();
	}

	private int currIndex;
	private int resIndex;

	public void OnNextQus()
	{
		GameObject go = EventSystem.current.currentSelectedGameObject;
		// The clicked button's name must hold an integer after its first '_'; 1 means Yes and any
		// other number is taken as No.
		int handle = int.Parse(go.transform.name.Split('_')[1]);

		currAnswerCount++;
		numText.text = currAnswerCount.ToString();
		progress.fillAmount = currAnswerCount / MaxCount;
		if (handle == 1)//yes
		{
			nextIndex = AnswerYesTargets[currIndex];
		}
		else//no
		{
			nextIndex = AnswerNoTargets[currIndex];
		}
		// Example: from question 1 (currIndex 0) a Yes gives target 2, so currIndex becomes 1 and
		// QusTexts[1] is shown; a target of 107 gives currIndex 106 and result 6.
		currIndex = nextIndex - 1;

		if (currIndex >= 100)
		{
			resIndex = currIndex - 100;
			Debug.Log("resIndex=" + resIndex);
			ShowLookAd();
		}
		else
		{
			QusText.text = QusTexts[nextIndex - 1];

			// Questions 4, 9, 11 and 12 offer two named choices; the first follows the Yes branch
			// and the second the No branch, with smaller fonts for the longer texts.
			if (nextIndex == 4)
			{
				YesText.text = AnswerTexts[0];
				YesText.fontSize = 32;
				NoText.text = AnswerTexts[1];
				NoText.fontSize = 32;
			}
			else if (nextIndex == 9)
			{
				YesText.text = AnswerTexts[2];
				YesText.fontSize = 32;
				NoText.text = AnswerTexts[3];
				NoText.fontSize = 32;
			}
			else if (nextIndex == 11)
			{
				YesText.text = AnswerTexts[4];
				YesText.fontSize = 32;
				NoText.text = AnswerTexts[5];
				NoText.fontSize = 32;
			}
			else if (nextIndex == 12)
			{
				YesText.text = AnswerTexts[6];
				YesText.fontSize = 30;
				NoText.text = AnswerTexts[7];
				NoText.fontSize = 30;
			}
			else
			{
				YesText.text = "Yes";
				YesText.fontSize = 52;
				NoText.text = "No";
				NoText.fontSize = 52;
			}
		}
	}

	public void OnLookAd()
	{
		Debug.Log("OnLookAd");
		// Both the completion and the error callback open the result page, so a failed video still
		// shows the result.
		if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
        {
			CallStarkSDK.Instance.ShowVideoAd(
				 () =>
					{
						Debug.Log("视频播放完成");
						ShowResPage();
					},
					(string errCode, string errMsg) =>
					{
						Debug.Log(errCode + "-播放视频错误-" + errMsg);
						ShowResPage();
					}
				  );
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

	private void ShowLookAd()
	{
		CallStarkSDK.Instance.ShowInterstitialAd();
		Pages[1].SetActive(false);
		Pages[4].SetActive(true);
	}

	private void ShowResPage()
	{
		UmengSDK.Instance.SetEnent("AllTextGameLookResNum");
		CallStarkSDK.Instance.ShowInterstitialAd();
		// Puts the content back at a fixed start offset so a new result does not open at the
		// previous scroll position.
		ScrollViewContent.GetComponent<RectTransform>().localPosition = new Vector3(0, 150, 0);
		ScrollViewContent.GetComponent<VerticalLayoutGroup>().spacing = ScrollViewContentSpace[resIndex] * -1;
		Pages[1].SetActive(false);
		Pages[2].SetActive(true);
		Pages[4].SetActive(false);

		// SetNativeSize makes each image take its new sprite's own size.
		ResTips.sprite = ResTipsSprites[resIndex];
		ResTips.SetNativeSize();
		ResInfo.sprite = ResInfoSprites[resIndex];
		ResInfo.SetNativeSize();
		ResInfo2.sprite = ResInfoSprites2[resIndex];
		ResInfo2.SetNativeSize();
	}
}
