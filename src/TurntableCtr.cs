/*
 * Runs a spinning-wheel screen: the player picks a question with a list of answers, spins the
 * wheel and sees which slot it lands on. Awake loads the built-in templates and the player's list,
 * from PlayerPrefs or the bundled defaults, into PlayerData, which every page edits.
 * PlayDataToPlayerInitData copies PlayerData back to the array model, and ShowCheckPage then saves
 * it as JSON. ShowGame rebuilds the wheel's wedges, divider lines and labels for the selected
 * question, and StartTurntable chains DOTween rotations with tick sounds. Button handlers switch
 * among five pages through ShowPage, while isEditing and starting gate input during list delete
 * mode or while the wheel moves.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TurntableCtr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the last instance that woke.
    /// </summary>
    public static TurntableCtr Instance;
    public TextAsset SystemData;
    public TextAsset PlayerInitData;
    public GameObject[] Pages;
    public GameObject[] Prefabs;
    public GameObject[] ItemPrefabs;
    public GameObject Turntab;
    private Transform ItemGroup;
    public GameObject LineGroup;
    public GameObject TextGroup;
    public GameObject CheckContent;
    public GameObject ModifyContent;
    public GameObject AddContent;
    public GameObject TiShi;
    public GameObject EditBtn;
    public Text TipsNameText;
    public Text ResText;
    /// <summary>
    /// Written into IsReGet as "1" or "0" for each saved question; OnNoReGetBtn flips it, and it
    /// keeps its value across pages until flipped again.
    /// </summary>
    private bool enableReGet = true;
    public bool isEditing;
    public bool starting;
    public bool isCheckModify;
    /// <summary>
    /// Index in PlayerData of the question the edit page is changing; it only matters while
    /// isCheckModify is true.
    /// </summary>
    public int curModifyIndex;
    /// <summary>
    /// At the end of a spin the slot left uncovered is curTargetIndex - offset * 2, wrapped if
    /// negative.
    /// </summary>
    public int curTargetIndex;
    private AllDataModel SystemDataObj;
    private AllDataModel PlayerInitDataObj;
    /// <summary>
    /// Working list of the player's questions; all edits land here, and PlayDataToPlayerInitData
    /// copies from it before each save.
    /// </summary>
    private PlayerAllDataModel PlayerData = new PlayerAllDataModel();
    /// <summary>
    /// Index of the question on the wheel, persisted under the key currSelectIndex; Awake reads it
    /// back, getting 0 when the key is absent.
    /// </summary>
    public int currSelectIndex;
    /// <summary>
    /// Set by CreateLine: 2 by default, 3 for wheels of 10 or 12 slots, 4 for 14 slots.
    /// </summary>
    public int offset = 2;
    private Vector4[] TargetColors = new Vector4[8]
    {
        new Vector4(167f, 61f, 189f, 255f),
        new Vector4(197f, 68f, 108f, 255f),
        new Vector4(139f, 175f, 88f, 255f),
        new Vector4(83f, 142f, 184f, 255f),
        new Vector4(45f, 86f, 199f, 255f),
        new Vector4(114f, 59f, 204f, 255f),
        new Vector4(194f, 67f, 65f, 255f),
        new Vector4(217f, 118f, 76f, 255f)
    };
    /// <summary>
    /// GetData returns "0" when no PlayerData key exists, so a first run parses the bundled
    /// PlayerInitData and saves it at once, while later runs parse the saved JSON. Either way
    /// PlayerInitDataToPlayData then fills PlayerData, which InitGame in OnEnable needs, since
    /// Awake runs first.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        currSelectIndex = PlayerPrefs.GetInt("currSelectIndex");
        ItemGroup = Turntab.transform.Find("Items");
        PlayerData.PlayerAllData = new List<PlayerModelData>();
        SystemDataObj = JsonUtility.FromJson<AllDataModel>(SystemData.text);
        string data = GetData();
        if (data == "0")
        {
            PlayerInitDataObj = JsonUtility.FromJson<AllDataModel>(PlayerInitData.text);
            SaveData(JsonUtility.ToJson(PlayerInitDataObj));
            PlayerInitDataToPlayData();
        }
        else
        {
            PlayerInitDataObj = JsonUtility.FromJson<AllDataModel>(data);
            PlayerInitDataToPlayData();
        }
    }
    private void OnEnable()
    {
        InitGame();
    }
    /// <summary>
    /// If the parsed list is empty it falls back to the bundled defaults, saves them and calls
    /// itself again; otherwise it copies each entry's name, IsReGet flag and answers into new
    /// list-based objects appended to PlayerData.
    /// </summary>
    private void PlayerInitDataToPlayData()
    {
        if (PlayerInitDataObj.AllData.Length == 0)
        {
            PlayerInitDataObj = JsonUtility.FromJson<AllDataModel>(PlayerInitData.text);
            SaveData(JsonUtility.ToJson(PlayerInitDataObj));
            PlayerInitDataToPlayData();
        }
        else
        {
            for (int i = 0; i < PlayerInitDataObj.AllData.Length; ++i)
            {
                PlayerModelData playerModelData = new PlayerModelData
                {
                    Name = PlayerInitDataObj.AllData[i].Name,
                    IsReGet = PlayerInitDataObj.AllData[i].IsReGet
                };
                playerModelData.Data = new List<string>();
                for (int j = 0; j < PlayerInitDataObj.AllData[i].Data.Length; ++j)
                    playerModelData.Data.Add(PlayerInitDataObj.AllData[i].Data[j]);
                PlayerData.PlayerAllData.Add(playerModelData);
            }
        }
    }
    /// <summary>
    /// Rebuilds PlayerInitDataObj.AllData from PlayerData so JsonUtility can serialize it; run this
    /// before SaveData or the saved JSON will not include recent edits.
    /// </summary>
    private void PlayDataToPlayerInitData()
    {
        PlayerInitDataObj.AllData = new ModelData[PlayerData.PlayerAllData.Count];
        for (int i = 0; i < PlayerData.PlayerAllData.Count; ++i)
        {
            ModelData modelData = new ModelData
            {
                Name = PlayerData.PlayerAllData[i].Name,
                IsReGet = PlayerData.PlayerAllData[i].IsReGet,
                Data = new string[PlayerData.PlayerAllData[i].Data.Count]
            };
            for (int j = 0; j < PlayerData.PlayerAllData[i].Data.Count; ++j)
                modelData.Data[j] = PlayerData.PlayerAllData[i].Data[j];
            PlayerInitDataObj.AllData[i] = modelData;
        }
    }
    /// <summary>
    /// PlayerPrefs.Save flushes the string to disk right away instead of waiting for the
    /// application to quit.
    /// </summary>
    public void SaveData(string data)
    {
        PlayerPrefs.SetString("PlayerData", data);
        PlayerPrefs.Save();
    }
    public string GetData() => PlayerPrefs.GetString("PlayerData", "0");
    /// <summary>
    /// Keeps currSelectIndex on the same question. Deleting the selected one resets it to 0, and
    /// deleting one before it shifts it down. For example, with 3 selected, deleting 1 makes it 2,
    /// while deleting 5 leaves it at 3.
    /// </summary>
    public void DeletePlayerData(int index)
    {
        if (index == currSelectIndex)
            currSelectIndex = 0;
        if (index < currSelectIndex)
            --currSelectIndex;
        PlayerPrefs.SetInt("currSelectIndex", currSelectIndex);
        PlayerData.PlayerAllData.RemoveAt(index);
        // Syncs and saves after the removal; ShowCheckPage then rebuilds the list rows.
        PlayDataToPlayerInitData();
        SaveData(JsonUtility.ToJson(PlayerInitDataObj));
        ShowCheckPage();
        // ShowCheckPage's Destroy calls take effect only at frame end, so this loop covers both
        // the old rows and the new ones, putting all of them back into delete mode with selection
        // marks hidden.
        for (int i = 0; i < CheckContent.transform.childCount; ++i)
        {
            CheckContent.transform.GetChild(i).Find("Selected").gameObject.SetActive(false);
            CheckContent.transform.GetChild(i).Find("DeleteBtn").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows page 0 with the other four hidden and draws the wheel for the saved selection; it runs
    /// on every enable.
    /// </summary>
    public void InitGame()
    {
        UmengSDK.Instance.SetEnent("TurntablePlayNum");
        Pages[0].SetActive(true);
        Pages[1].SetActive(false);
        Pages[2].SetActive(false);
        Pages[3].SetActive(false);
        Pages[4].SetActive(false);
        ShowGame(currSelectIndex);
    }
    /// <summary>
    /// Spawns a sound prefab and removes it after one second; index 5 is used for ticks during a
    /// spin and 6 when a spin stops.
    /// </summary>
    public void CreateSoundEff(int index)
    {
        Destroy(Instantiate(Prefabs[index]), 1f);
    }
    /// <summary>
    /// Shows the hint text and schedules HideTiShi for two seconds later.
    /// </summary>
    public void ShowTiShi(string str)
    {
        TiShi.SetActive(true);
        TiShi.transform.GetComponentInChildren<Text>().text = str;
        Invoke("HideTiShi", 2f);
    }
    private void HideTiShi() => TiShi.SetActive(false);
    /// <summary>
    /// Runs action after delaySeconds; the wait happens only when this is started as a coroutine.
    /// </summary>
    public IEnumerator DelayFuc(System.Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
    public void OnPointBtn()
    {
        UmengSDK.Instance.SetEnent("ClickTurntableNum");
        StartTurntable();
    }
    /// <summary>
    /// Hides the first-child overlay of every slot so no result shows during the spin, then sets
    /// starting. That flag blocks further spins and lets ShowItemChild and SetResText act.
    /// </summary>
    private void StartTurntable()
    {
        // A spin that is running is left to finish.
        if (starting)
            return;
        for (int index = 0; index < ItemGroup.childCount; ++index)
            ItemGroup.GetChild(index).GetChild(0).gameObject.SetActive(false);
        starting = true;
        DoTweenTRot();
    }
    /// <summary>
    /// Does nothing unless starting is true. Negative indexes wrap from the end: with 12 slots, -2
    /// becomes 10. Every other slot gets its overlay turned on, so only the landing slot stays
    /// uncovered.
    /// </summary>
    public void ShowItemChild(int index)
    {
        if (!starting)
            return;
        if (index < 0)
            index = ItemGroup.transform.childCount + index;
        for (int i = 0; i < ItemGroup.childCount; ++i)
        {
            if (i != index)
                ItemGroup.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Uses the same wrapping as ShowItemChild but against the label count, and copies that label's
    /// text into ResText while starting is true.
    /// </summary>
    public void SetResText(int index)
    {
        if (!starting)
            return;
        if (index < 0)
            index = TextGroup.transform.childCount + index;
        ResText.text = TextGroup.transform.GetChild(index).GetComponent<Text>().text;
    }
    /// <summary>
    /// Chains three rotations on the wheel. The first two take 0.5 s and then 1 s, both linear and
    /// aimed at a local Z of 720 degrees. The last eases out with OutQuart to 360 plus a random 0
    /// to 359 degrees. tempZ is shared by all three update callbacks: ticks play on every second
    /// update in the first two stages and every tenth in the slowdown.
    /// </summary>
    private void DoTweenTRot()
    {
        int tempZ = 0;
        Turntab.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 720f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnUpdate(() =>
       {
           tempZ++;
           if (tempZ % 2 != 0)
               return;
           CreateSoundEff(5);
       }).OnComplete(() => Turntab.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 720f), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnUpdate(() =>
       {
           tempZ++;
           if (tempZ % 2 != 0)
               return;
           CreateSoundEff(5);
       }).OnComplete(() =>
       {
           // The last stage runs longer the farther it goes: extraAngle 180 gives extraTime 1, so
           // 540 degrees over 3 seconds, while extraAngle 0 gives 360 degrees over 2 seconds.
           int extraAngle = Random.Range(0, 360);
           float extraTime = extraAngle / 360f * 2f;
           Turntab.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 360 + extraAngle), extraTime + 2f, RotateMode.FastBeyond360).SetEase(Ease.OutQuart).OnComplete(() =>
           {
               CreateSoundEff(6);
               // ShowItemChild checks starting, so this call must come before starting is cleared
               // on the next line.
               ShowItemChild(curTargetIndex - offset * 2);
               starting = false;
           }).OnUpdate(() =>
           {
               tempZ++;
               if (tempZ % 10 != 0)
                   return;
               CreateSoundEff(5);
           });
       }));
    }
    /// <summary>
    /// Plays a tick every half second for as long as the coroutine runs; the loop has no exit of
    /// its own.
    /// </summary>
    private IEnumerator IETurntableSoundEff()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            CreateSoundEff(5);
        }
    }
    /// <summary>
    /// Steps the wheel every 0.01 s. Speed grows by 2*turns per step (3, 5, 7... in the first turn)
    /// until the angle has wrapped past 360 twice, then drops by 1 per step to zero. A tick plays
    /// whenever speed is a multiple of 5.
    /// </summary>
    private IEnumerator IETurntable()
    {
        int turns = 1;
        int speed = 1;
        int currRotZ = (int)Turntab.transform.localEulerAngles.z % 360;
        while (turns < 3)
        {
            yield return new WaitForSeconds(0.01f);
            speed += 2 * turns;
            currRotZ += speed;
            if (speed % 5 == 0)
                CreateSoundEff(5);
            Turntab.transform.localEulerAngles = new Vector3(0.0f, 0.0f, currRotZ);
            if (currRotZ > 360)
            {
                ++turns;
                currRotZ %= 360;
            }
        }
        while (speed > 0)
        {
            yield return new WaitForSeconds(0.01f);
            --speed;
            currRotZ += speed;
            if (speed % 5 == 0)
                CreateSoundEff(5);
            Turntab.transform.localEulerAngles = new Vector3(0.0f, 0.0f, currRotZ);
            if (currRotZ > 360)
            {
                --turns;
                currRotZ %= 360;
            }
        }
        // After a half-second pause every overlay except slot 3's comes on, so this routine always
        // shows slot 3 as the result.
        yield return new WaitForSeconds(0.5f);
        for (int index = 0; index < ItemGroup.childCount; ++index)
        {
            if (index != 3)
                ItemGroup.GetChild(index).GetChild(0).gameObject.SetActive(true);
        }
        CreateSoundEff(6);
    }
    /// <summary>
    /// Out-of-range indexes fall back to question 0, so PlayerAllData must hold at least one entry.
    /// The chosen index is saved, the rotation reset, every overlay hidden and the result text set
    /// to a placeholder before the wedges and labels are rebuilt.
    /// </summary>
    public void ShowGame(int index)
    {
        if (index >= PlayerData.PlayerAllData.Count)
            index = 0;
        PlayerPrefs.SetInt("currSelectIndex", index);
        ShowPage(0, true);
        currSelectIndex = index;
        Turntab.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
        for (int i = 0; i < ItemGroup.childCount; ++i)
            ItemGroup.GetChild(i).GetChild(0).gameObject.SetActive(false);
        TipsNameText.text = PlayerData.PlayerAllData[index].Name;
        ResText.text = "? ? ?";
        CreateImage(PlayerData.PlayerAllData[index].Data.Count);
        CreateLine(PlayerData.PlayerAllData[index].Data.Count, PlayerData.PlayerAllData[index].Data);
    }
    /// <summary>
    /// The slot count depends on the answer count: 3 or 6 answers get 12 slots, 5 or 7 get twice as
    /// many, more than 8 get one slot each, and the rest get 8. Answers repeat around the wheel to
    /// fill the slots, so 4 answers on 8 slots each appear twice.
    /// </summary>
    private void CreateLine(int count, List<string> data)
    {
        // Destroy is deferred to frame end, so iterating by index over the live child count is not
        // disturbed by the removals.
        for (int index = 0; index < LineGroup.transform.childCount; ++index)
            Destroy(LineGroup.transform.GetChild(index).gameObject);
        for (int index = 0; index < TextGroup.transform.childCount; ++index)
            Destroy(TextGroup.transform.GetChild(index).gameObject);
        int answerIndex = -1;
        int lastAnswer = count - 1;
        int slotCount = 8;
        offset = 2;
        if (count == 3 || count == 6)
        {
            slotCount = 12;
            offset = 3;
        }
        if (count == 5 || count == 7)
            slotCount = count * 2;
        if (count > 8)
            slotCount = count;
        // Group rotations shift the labels and lines for some layouts: 18 is half of a 36-degree
        // slot on 10 slots, and 12.857 is half of 360/14.
        if (slotCount == 9)
        {
            TextGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 10f);
            LineGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 20f);
        }
        else if (slotCount == 10)
        {
            offset = 3;
            TextGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 18f);
            LineGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else if (slotCount == 14)
        {
            offset = 4;
            TextGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 12.857f);
            LineGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else
        {
            TextGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            LineGroup.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        }
        // answerIndex counts 0..count-1 and then wraps, so with 8 slots and 3 answers the labels
        // read 0,1,2,0,1,2,0,1.
        for (int i = 0; i < slotCount; ++i)
        {
            ++answerIndex;
            if (answerIndex > lastAnswer)
                answerIndex = 0;
            GameObject line = Instantiate(Prefabs[4]);
            line.name = "Line_" + i.ToString();
            line.transform.parent = LineGroup.transform;
            line.GetComponent<RectTransform>().localPosition = Vector3.zero;
            line.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 360f / slotCount * (i + 1f));
            GameObject label = Instantiate(Prefabs[3]);
            label.name = "Text_" + i.ToString();
            label.transform.parent = TextGroup.transform;
            label.GetComponent<Text>().text = data[answerIndex];
            label.GetComponent<RectTransform>().localPosition = Vector3.zero;
            label.GetComponent<RectTransform>().localEulerAngles = new Vector3(0.0f, 0.0f, 360f / slotCount * (i + 1f) - 360f / slotCount / 2f);
        }
    }
    /// <summary>
    /// Builds the coloured wedges using the same slot-count rule as CreateLine. Prefabs cycle up to
    /// a cap of 10, so ItemPrefabs needs at least min(count, 10) entries.
    /// </summary>
    private void CreateImage(int count)
    {
        for (int index = 0; index < ItemGroup.childCount; ++index)
            Destroy(ItemGroup.GetChild(index).gameObject);
        int prefabIndex = -1;
        int lastPrefab = count >= 10 ? 9 : count - 1;
        int slotCount = 8;
        if (count == 3 || count == 6)
            slotCount = 12;
        if (count == 5 || count == 7)
            slotCount = count * 2;
        if (count > 8)
            slotCount = count;
        for (int index = 0; index < slotCount; ++index)
        {
            ++prefabIndex;
            if (prefabIndex > lastPrefab)
                prefabIndex = 0;
            GameObject item = Instantiate(ItemPrefabs[prefabIndex]);
            item.name = "item_" + index.ToString();
            item.transform.parent = ItemGroup;
            item.GetComponent<RectTransform>().localPosition = Vector3.zero;
            // Each item and its first child are filled 1/slotCount less than the previous item:
            // with 8 slots the fills run 1, 0.875 ... 0.125. Later children draw on top, so each
            // item leaves one slot's width of its own colour visible.
            float fill = 1f - index * (1f / slotCount);
            item.GetComponent<Image>().fillAmount = fill;
            item.transform.GetChild(0).GetComponent<Image>().fillAmount = fill;
        }
    }
    /// <summary>
    /// Opens the list page and rebuilds one row per question, numbered from 1, with the current
    /// selection marked, then syncs and saves. The add and modify handlers rely on this call to
    /// persist their changes.
    /// </summary>
    public void ShowCheckPage()
    {
        ShowPage(1, true);
        if (CheckContent.transform.childCount > 0)
        {
            for (int index = 0; index < CheckContent.transform.childCount; ++index)
                Destroy(CheckContent.transform.GetChild(index).gameObject);
        }
        for (int index = 0; index < PlayerData.PlayerAllData.Count; ++index)
        {
            GameObject item = Instantiate(Prefabs[1]);
            item.transform.parent = CheckContent.transform;
            item.name = "Item_" + index.ToString();
            item.GetComponentInChildren<Text>().text = (index + 1).ToString() + "、" + PlayerData.PlayerAllData[index].Name;
            if (index == currSelectIndex)
                item.transform.Find("Selected").gameObject.SetActive(true);
        }
        PlayDataToPlayerInitData();
        SaveData(JsonUtility.ToJson(PlayerInitDataObj));
    }
    /// <summary>
    /// The form is laid out as question field, first answer field, extra answer rows, then three
    /// fixed children; anything beyond five children is treated as leftover answer rows and
    /// destroyed. Loading a player question sets isCheckModify so saving replaces it in place,
    /// while loading a built-in template clears it so saving appends.
    /// </summary>
    public void ShowEditPage(int index, bool isPlayerPage)
    {
        ShowPage(2, true);
        if (ModifyContent.transform.childCount > 5)
        {
            for (int childIndex = 2; childIndex < ModifyContent.transform.childCount - 3; ++childIndex)
                Destroy(ModifyContent.transform.GetChild(childIndex).gameObject);
        }
        if (isPlayerPage)
        {
            isCheckModify = true;
            curModifyIndex = index;
            ModifyContent.transform.GetChild(0).GetComponentInChildren<InputField>().text = PlayerData.PlayerAllData[index].Name;
            ModifyContent.transform.GetChild(1).GetComponentInChildren<InputField>().text = PlayerData.PlayerAllData[index].Data[0];
            for (int i = 1; i < PlayerData.PlayerAllData[index].Data.Count; ++i)
            {
                GameObject row = Instantiate(Prefabs[0]);
                row.transform.parent = ModifyContent.transform;
                // Row i goes right after the first answer field, keeping the answers in order
                // ahead of the three fixed children.
                row.transform.SetSiblingIndex(ModifyContent.transform.GetChild(1).GetSiblingIndex() + i);
                row.GetComponentInChildren<InputField>().text = PlayerData.PlayerAllData[index].Data[i];
            }
        }
        else
        {
            isCheckModify = false;
            ModifyContent.transform.GetChild(0).GetComponentInChildren<InputField>().text = SystemDataObj.AllData[index].Name;
            ModifyContent.transform.GetChild(1).GetComponentInChildren<InputField>().text = SystemDataObj.AllData[index].Data[0];
            for (int i = 1; i < SystemDataObj.AllData[index].Data.Length; ++i)
            {
                GameObject row = Instantiate(Prefabs[0]);
                row.transform.parent = ModifyContent.transform;
                row.transform.SetSiblingIndex(ModifyContent.transform.GetChild(1).GetSiblingIndex() + i);
                row.GetComponentInChildren<InputField>().text = SystemDataObj.AllData[index].Data[i];
            }
        }
    }
    public void OnListBtn() => ShowCheckPage();
    public void OnResetTurntable()
    {
        ResText.text = "? ? ?";
        for (int index = 0; index < ItemGroup.childCount; ++index)
            ItemGroup.GetChild(index).GetChild(0).gameObject.SetActive(false);
    }
    /// <summary>
    /// isEditing keeps the user on the list until delete mode is left.
    /// </summary>
    public void OnBackGameBtn()
    {
        if (isEditing)
            return;
        ShowPage(0, true);
    }
    public void OnAddBtn()
    {
        if (isEditing)
            return;
        ShowPage(3, true);
    }
    public void OnCloseSelectTemplateBtn() => ShowCheckPage();
    /// <summary>
    /// Both the success and the failure callback open the add page with cleared fields and extra
    /// answer rows removed, so the page opens either way.
    /// </summary>
    public void OnAddTemplateBtn()
    {
        CallStarkSDK.Instance.ShowVideoAd(() =>
            {
                Debug.Log("视频播放完成");
                ShowPage(4, true);
                AddContent.transform.GetChild(0).GetComponentInChildren<InputField>().text = "";
                AddContent.transform.GetChild(1).GetComponentInChildren<InputField>().text = "";
                if (AddContent.transform.childCount <= 5)
                    return;
                for (int index = 2; index < AddContent.transform.childCount - 3; ++index)
                    Destroy(AddContent.transform.GetChild(index).gameObject);
            }, (errCode, errMsg) =>
            {
                Debug.Log(errCode + "-播放视频错误-" + errMsg);
                ShowPage(4, true);
                AddContent.transform.GetChild(0).GetComponentInChildren<InputField>().text = "";
                AddContent.transform.GetChild(1).GetComponentInChildren<InputField>().text = "";
                if (AddContent.transform.childCount <= 5)
                    return;
                for (int index = 2; index < AddContent.transform.childCount - 3; ++index)
                    Destroy(AddContent.transform.GetChild(index).gameObject);
            });
    }
    /// <summary>
    /// Calls the interstitial ad method, then returns to the list, which also re-saves PlayerData
    /// unchanged.
    /// </summary>
    public void OnCloseModifyBtn()
    {
        CallStarkSDK.Instance.ShowInterstitialVideoAd();

        ShowCheckPage();
    }
    /// <summary>
    /// A blank question, or fewer than six children (under two answer rows), shows a hint, and any
    /// blank answer aborts the whole save. Answers are read from child 1 up to the fourth-last
    /// child, so seven children give answers from children 1 to 3.
    /// </summary>
    public void OnModifyOkBtn()
    {
        CallStarkSDK.Instance.ShowInterstitialVideoAd();

        string text = ModifyContent.transform.GetChild(0).GetComponentInChildren<InputField>().text;
        if (text == "")
        {
            ShowTiShi("请输入问题");
        }
        else if (ModifyContent.transform.childCount < 6)
        {
            ShowTiShi("至少输入两个答案");
        }
        else
        {
            PlayerModelData playerModelData = new PlayerModelData();
            playerModelData.Name = text;
            playerModelData.IsReGet = enableReGet ? "1" : "0";
            playerModelData.Data = new List<string>();
            for (int childCount = ModifyContent.transform.childCount, index = 1; index < childCount - 3; ++index)
            {
                string data = ModifyContent.transform.GetChild(index).GetComponentInChildren<InputField>().text;
                if (data == "")
                {
                    ShowTiShi("请输入答案");
                    return;
                }
                playerModelData.Data.Add(data);
            }
            // RemoveAt followed by Insert keeps the edited question at its old position, so
            // currSelectIndex still points at it.
            if (isCheckModify)
            {
                PlayerData.PlayerAllData.RemoveAt(curModifyIndex);
                PlayerData.PlayerAllData.Insert(curModifyIndex, playerModelData);
            }
            else
                PlayerData.PlayerAllData.Add(playerModelData);
            ShowCheckPage();
        }
    }
    public void OnCloseAddTemplateBtn() => ShowCheckPage();
    /// <summary>
    /// Applies the same validation and reading as OnModifyOkBtn to the add page, but the result is
    /// always appended.
    /// </summary>
    public void OnAddTemplateOkBtn()
    {
        string text = AddContent.transform.GetChild(0).GetComponentInChildren<InputField>().text;
        if (text == "")
        {
            ShowTiShi("请输入问题");
        }
        else if (AddContent.transform.childCount < 6)
        {
            ShowTiShi("至少输入两个答案");
        }
        else
        {
            PlayerModelData playerModelData = new PlayerModelData();
            playerModelData.Name = text;
            playerModelData.IsReGet = enableReGet ? "1" : "0";
            playerModelData.Data = new List<string>();
            for (int childCount = AddContent.transform.childCount, index = 1; index < childCount - 3; ++index)
            {
                string data = AddContent.transform.GetChild(index).GetComponentInChildren<InputField>().text;
                if (data == "")
                {
                    ShowTiShi("请输入答案");
                    return;
                }
                playerModelData.Data.Add(data);
            }
            PlayerData.PlayerAllData.Add(playerModelData);
            ShowCheckPage();
        }
    }
    /// <summary>
    /// The pressed button's parent is the form. At 14 children, meaning ten answer rows plus the
    /// question field and three fixed children, no more rows are added. A new row takes the
    /// button's sibling index, landing just before the button.
    /// </summary>
    public void OnAddOneBtn()
    {
        GameObject selectedGameObject = EventSystem.current.currentSelectedGameObject;
        if (selectedGameObject.transform.parent.transform.childCount == 14)
        {
            ShowTiShi("答案已达上限");
        }
        else
        {
            GameObject row = Instantiate(Prefabs[0]);
            row.transform.parent = selectedGameObject.transform.parent;
            row.transform.SetSiblingIndex(selectedGameObject.transform.GetSiblingIndex());
        }
    }
    public void OnAddMoreBtn() => OnAddOneBtn();
    /// <summary>
    /// The knob's x position, -25 or 25, holds the toggle state. Moving it to 25 turns the
    /// background green and sets enableReGet false; moving it back restores white and sets it true.
    /// </summary>
    public void OnNoReGetBtn()
    {
        GameObject selectedGameObject = EventSystem.current.currentSelectedGameObject;
        if (selectedGameObject.GetComponent<RectTransform>().localPosition.x == -25f)
        {
            selectedGameObject.transform.parent.GetComponent<Image>().color = new Vector4(0.0f, 255f, 0.0f, 255f);
            selectedGameObject.GetComponent<RectTransform>().localPosition = new Vector3(25f, -2f, 0.0f);
            enableReGet = false;
        }
        else
        {
            selectedGameObject.transform.parent.GetComponent<Image>().color = new Vector4(255f, 255f, 255f, 255f);
            selectedGameObject.GetComponent<RectTransform>().localPosition = new Vector3(-25f, -2f, 0.0f);
            enableReGet = true;
        }
    }
    /// <summary>
    /// The button's own label decides the mode. Entering edit mode hides selection marks and shows
    /// delete buttons; leaving hides both and rebuilds the list, which brings the selection mark
    /// back.
    /// </summary>
    public void OnEditBtn()
    {
        if (EditBtn.transform.GetComponentInChildren<Text>().text == "编辑")
        {
            EditBtn.transform.GetComponentInChildren<Text>().text = "完成";
            isEditing = true;
            for (int index = 0; index < CheckContent.transform.childCount; ++index)
            {
                CheckContent.transform.GetChild(index).Find("Selected").gameObject.SetActive(false);
                CheckContent.transform.GetChild(index).Find("DeleteBtn").gameObject.SetActive(true);
            }
        }
        else
        {
            EditBtn.transform.GetComponentInChildren<Text>().text = "编辑";
            isEditing = false;
            for (int index = 0; index < CheckContent.transform.childCount; ++index)
            {
                CheckContent.transform.GetChild(index).Find("Selected").gameObject.SetActive(false);
                CheckContent.transform.GetChild(index).Find("DeleteBtn").gameObject.SetActive(false);
            }
            ShowCheckPage();
        }
    }
    /// <summary>
    /// Always hides Pages 0 to 4, so Pages needs at least five entries: 0 wheel, 1 list, 2 edit, 3
    /// template choice, 4 add. It then sets only the chosen page to isShow.
    /// </summary>
    public void ShowPage(int index, bool isShow)
    {
        for (int i = 0; i < 5; ++i)
            Pages[i].SetActive(false);
        Pages[index].SetActive(isShow);
    }
}
