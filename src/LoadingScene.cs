/*
 * Drives the startup scene. Until the agree flag is stored, it shows the agreement panel, and
 * A_Btn_Click handles that panel's buttons. After agreement, or on later launches, it starts the
 * progress tween and loads the language table into GameTempData.textInfo. One second later it
 * begins loading scene 1 asynchronously with activation held back, and it requests a permission
 * through an Android Java call. GetPermissionOk releases activation two seconds after it is
 * called, while the tween polls the load progress to finish the bar.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
  public TextAsset objectsInfoListText;//语言表
  private AsyncOperation _asyncOperation;
  public Slider loadSlider;
  public Text LoadText;
  public GameObject[] UIpanel;
  private Response<Textinfo> Language;//多语言
  private Tween loadanidg;//加载进度

  private int ctime;//计数器
  private bool isloading = true;//加载中
  private void Awake()
  {
    GameTempData.userID = SystemInfo.deviceUniqueIdentifier;
    // Substring(0, 32) throws if the device id is shorter than 32 characters.
    GameTempData.userID32 = GameTempData.userID.Substring(0, 32);
    if (GameDataManager.GetBool("agreewtp"))
    {
      UIpanel[0].gameObject.SetActive(false);
      UIpanel[4].SetActive(true);
      ToStartLoading();
      StartCoroutine(GameTempData.DelayFuc(() =>
      {
        TOLoad();
      }, 1));
      GameDataManager.SetBool("agreewtp", true);
      GetPermission();
    }
    else
    {
      StartCoroutine(GameTempData.DelayFuc(() =>
      {
        GameTempData.DataInit();
        UIpanel[0].SetActive(true);
      }, 0.3f));
    }
  }
  private void ToStartLoading()
  {
    // 加载动画
    LoadAni();

    ParseItemJson(objectsInfoListText.text);
  }

  private void TOLoad()
  {
    // With allowSceneActivation false, Unity holds progress at 0.9 and does not switch scenes
    // until SetAllowSceneActivation sets it true.
    _asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(1);
    _asyncOperation.allowSceneActivation = false;
    GameTempData.DataInit();
  }
  private void ParseItemJson(string jsonStr)
  {
    // JsonUtility cannot parse a top-level array, so the array is wrapped: [{"key":"a","cn":"b"}]
    // becomes { "list": [...] }. A duplicate key keeps its last value.
    jsonStr = "{ \"list\": " + jsonStr + "}";
    Language = JsonUtility.FromJson<Response<Textinfo>>(jsonStr);
    foreach (Textinfo info in Language.list)
    {
      GameTempData.textInfo[info.key] = info.cn;
    }
  }
  /// <summary>
  /// 请求权限
  /// </summary>
  private void GetPermission()
  {
    using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayerActivity");
    jc.CallStatic<bool>("GetPermission");
  }
  public void GetPermissionOk(string str)
  {
    Debug.Log("GetPermissionOk...........Unity....." + str);
    // Calls SetAllowSceneActivation by name after 2 seconds; the string must match the method
    // name.
    Invoke("SetAllowSceneActivation", 2);
  }
  private void SetAllowSceneActivation()
  {
    Debug.Log("SetAllowSceneActivation...........Unity.....");
    _asyncOperation.allowSceneActivation = true;
  }
  /// <summary>
  /// 按钮点击事件
  /// </summary>
  public void A_Btn_Click()
  {
    // Dispatches on the button name's text before the first '_'. For example, agreexy_btn selects
    // "agreexy".
    string otherClickBtn = EventSystem.current.currentSelectedGameObject.transform.name.Split('_')[0];
    switch (otherClickBtn)
    {
      case "cadpa":
        UIpanel[3].SetActive(true);
        break;
      case "exitdescacd":
        UIpanel[3].SetActive(false);
        break;
      case "agreexy":
        UIpanel[0].gameObject.SetActive(false);
        UIpanel[4].SetActive(true);
        ToStartLoading();
        StartCoroutine(GameTempData.DelayFuc(() =>
        {
          TOLoad();
        }, 1));
        GameDataManager.SetBool("agreewtp", true);
        GetPermission();
        break;
      case "disagreexy":
        Application.Quit();
        break;
      case "exitdesc":
        UIpanel[2].gameObject.SetActive(false);
        break;
      case "lookdesc":
        UIpanel[2].gameObject.SetActive(true);
        break;
    }
  }
  /// <summary>
  /// 进度条动画
  /// </summary>
  private void LoadAni()
  {
    // Tweens the slider to 1 over 5 seconds. On every tenth update it refreshes the percentage and
    // checks whether the scene load has reached 0.9. isloading makes LoadOver run once.
    loadanidg = loadSlider.DOValue(1, 5).SetEase(Ease.Linear).OnUpdate(() =>
    {
      ctime++;
      if (ctime % 10 == 0 && isloading)
      {
        LoadText.text = string.Format("读取本地数据中{0}%.....", (int)(loadSlider.value * 100));
        if (_asyncOperation != null && _asyncOperation.progress >= 0.9F)
        {
          isloading = false;
          Debug.Log("加载完成");
          LoadOver();
        }
      }
    });
  }
  /// <summary>
  /// 加载完成
  /// </summary>
  private void LoadOver()
  {
    // Kill(false) stops the 5-second tween where it is. A 0.3-second tween then carries the bar to
    // 1.
    loadanidg.Kill(false);
    loadSlider.DOValue(1, 0.3f).SetEase(Ease.Linear).OnUpdate(() =>
    {
      LoadText.text = string.Format("读取本地数据中{0}%.....", (int)(loadSlider.value * 100));
    }).OnComplete(() =>
    {
    });
  }
  private void OnDestroy()
  {
    // Shows 100% as the scene is torn down.
    LoadText.text = string.Format("读取本地数据中{0}%.....", 100);
    loadSlider.value = 1;
  }
  //用于读取json文件
  //接口
  class Response<T>
  {
    /// <summary>
    /// The field name must be "list" to match the wrapper added in ParseItemJson.
    /// </summary>
    public List<T> list;
  }
  //多语言结构体
  [System.Serializable]
  class Textinfo
  {
    /// <summary>
    /// The field names must match the JSON keys "key" and "cn".
    /// </summary>
    public string key;
    public string cn;
  }

}
