/*
 * Runs a 20-question scored test in which each answer adds 5, 3 or 1 points and the total picks
 * one of four result images. OnStartGame clears the score and shows the first question. OnNextQus
 * scores each click and advances, and after the twentieth answer ShowLookAd opens the prompt page.
 * OnLookRes and OnLookAd then lead, after a rewarded video on Android, to ShowResPage, which
 * writes the score and selects the result band.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LoversUICtr : MonoBehaviour
{
	public static LoversUICtr Instance;
	//6个页面---0是开始页面--1是答题问题页面---2是结果页面--3是选择看结果界面---4是小于60分的提示---5是无限循环的提示页面
	public GameObject[] Pages;
	public Image ResInfo;
	public Sprite[] ResInfoSprites;
	public Text QusText;
	public Text numText;
	public Image progress;
	public Text point;

	private string[] QusTexts = new string[] {"对伴侣很挑剔，经常大喊大叫或者对自己也是如此？", "你很想离开伴侣去做一些事，想拥有只属于自己的空间？", "你发现自己经常看或者经常被异性吸引？", "你逃避跟伴侣有肌肤之亲，看起来你总是没时间或者情绪不对？", 
	"你发现自己无法原谅伴侣做某些事，而且每次回想起仍然满腔怒火，或者不高兴？", "你长时间的跟伴侣窝在家里，因为你们两个人谁都没有外出参加社交计划得打算？", "你留恋过去和自己的前任？", "你大部分空闲时间都是和朋友在一起，或参加其他活动，并不会带上伴侣？",
	"你觉得自己的伴侣不懂自己？", "你有某些能导致你感情麻木的嗜好：酗酒，暴饮，暴食，吸烟等？", "你并不主动定制计划或是一起共度浪漫时光？", "如果你有孩子，你的大部分时间都是在讨论孩子，当全家人在一起时，你在孩子身上的注意力会超过其他人？",
	"你更愿意分享事物给朋友而不是伴侣？", "无论伴侣跟你说什么你都不注意听，当对方说话时，你也是左耳朵进右耳朵出？", "你宁愿工作也不想陪伴对方？", "你忽视自己的外貌形象，你体重超标，很少注意打扮取悦伴侣，或者不注意个人卫生？",
	"你会跟朋友家人批论你的伴侣，并抱怨你们之间的关系？", "你总是拿伴侣的短处跟别人相比，别人更有吸引力，更风趣，更体贴等？", "对于恭维伴侣或说些欣赏的额话语之类的行为，你总是选择无视？", "你和伴侣进行肌肤之亲时想象的都是别人？" };

	private int currAnswerCount = 1;
	/// <summary>
	/// Kept as a float so the fill ratio uses float division, e.g. 5 / 20f gives 0.25.
	/// </summary>
	private float MaxCount = 20;

	/// <summary>
	/// If every click carries choice 1, 2 or 3, a full run totals between 20 and 100.
	/// </summary>
	private int playerPoint;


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
		// Reached from OnEnable, OnRePlay and OnColseAdBtn, so every return to the start page
		// requests an interstitial ad.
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
		playerPoint = 0;
		currAnswerCount = 1;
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
		Pages[5].SetActive(false);
	}
	public void OnLookInfo()
	{
		Pages[2].SetActive(false);
		Pages[4].SetActive(true);
	}

	public void OnColseAdBtn()
	{
		InitGame();
	}

	public void OnLookAd()
	{
		Debug.Log("OnLookAd");
		// Both the completion and the error callback open the result page, so a failed video still
		// shows the score.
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

	public void OnNextQus()
	{
		GameObject go = EventSystem.current.currentSelectedGameObject;
		// The clicked button's name must hold the choice number after its first '_'; a number
		// other than 1 to 3 adds no points but still advances.
		int handle = int.Parse(go.transform.name.Split('_')[1]);
		switch (handle)
		{
			case 1://从不
				playerPoint += 5;
				break;
			case 2://偶尔
				playerPoint += 3;
				break;
			case 3://经常
				playerPoint += 1;
				break;
		}

		currAnswerCount++;
		numText.text = currAnswerCount.ToString();
		progress.fillAmount = currAnswerCount / MaxCount;
		// The count reaches 21 only after the twentieth answer, so the QusTexts index below stays
		// within 0 to 19.
		if (currAnswerCount == 21)
		{
			ShowLookAd();
		}
		else
		{
			QusText.text = QusTexts[currAnswerCount - 1];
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
		int index = 0;
		// Bands are under 30, 30 to 49, 50 to 69, and 70 or more; e.g. answering 偶尔 to all 20
		// questions gives 60 and sprite 2.
		if (playerPoint >= 0 && playerPoint < 30)
		{
			index = 0;
		}
		else if (playerPoint >= 30 && playerPoint < 50)
		{
			index = 1;
		}
		else if (playerPoint >= 50 && playerPoint < 70)
		{
			index = 2;
		}
		else
		{
			index = 3;
		}
		ResInfo.sprite = ResInfoSprites[index];
	}
}
