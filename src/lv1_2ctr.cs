/*
 * Runs a timed spot-the-difference round on two panels of cube images: both show the same
 * highlighted cubes except for one extra cube on the first panel, whose index the player must
 * click. CreateImg fills the panels and the index list, ShowBlack lays out each round and stores
 * the answer in GameTempData.trueNum, and Lv1_2Click compares the clicked object's name with it. A
 * hit scores 3 and starts a new layout; a miss and each second of count_down cut the shared ctime,
 * and reaching zero ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class lv1_2ctr : MonoBehaviour
{
    private List<int> cubeYlist=new List<int>();  // 用于洗牌 
    public Transform[] imgs;
    private int addNum;
    private int blackNum=3;
    int ctime = 60;
    public Sprite Tcube;
    public Sprite Tcubey;
    void Start()
    {
        GameTempData.texts[1].text = ctime + ""; // UI同步
        CreateImg();
        StartCoroutine(count_down());
    }
    private void CreateImg()
    {
        cubeYlist.Add(0); //加零的原因 就是 每次要点击的.  
        for (int i = 1; i < 40; i++)
        {
            cubeYlist.Add(i);
            // Clones are named by their loop index, which equals their child index when a panel
            // starts with only its template, so a clicked name can be compared with the numbers in
            // cubeYlist.
            GameObject go2 = Instantiate(imgs[0].GetChild(0), Vector3.zero, Quaternion.identity, imgs[0]).gameObject;
            go2.name = i + "";
            GameObject go = Instantiate(imgs[1].GetChild(0), Vector3.zero, Quaternion.identity, imgs[1]).gameObject;
            go.name = i + "";
        }
        ShowBlack();
    }
    public void Lv1_2Click()
    {
        if (EventSystem.current.currentSelectedGameObject.transform.name == GameTempData.trueNum + "")
        {
            Debug.Log("true");
            ShowBlack();  //生成黑块
            GameTempData.changeScore(3);
            GameTempData.playerSoundNum = 4;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
        }
        else
        {
            GameTempData.playerSoundNum = 10;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            ctime -= 5;
            GameTempData.changeTimeorLife(ctime, true, -5);
            if (ctime < 0)
            {
                ctime = 0;
                TGameOver();
            }
            Debug.Log("false");
        }
    }

    private void ShowBlack()
    {
        addNum++;
        // Every second round adds one highlighted cube: rounds 1, 2, 3 and 4 use 3, 4, 4 and 5.
        if (addNum % 2 == 0)
        {
            blackNum++;//增加黑色小方块
        }

        Shuffle(cubeYlist);
        for (int i = 0; i < imgs[0].childCount; i++)
        {
            imgs[0].GetChild(cubeYlist[i]).GetComponent<Image>().sprite = Tcube;  // 做随机
            imgs[1].GetChild(cubeYlist[i]).GetComponent<Image>().sprite = Tcube;
        }
        // The first blackNum shuffled indices are highlighted on both panels, and the next one,
        // cubeYlist[blackNum], is highlighted only on the first panel and becomes the answer.
        for (int i = 0; i < blackNum; i++)
        {
            imgs[0].GetChild(cubeYlist[i]).GetComponent<Image>().sprite = Tcubey;  // 做随机
            imgs[1].GetChild(cubeYlist[i]).GetComponent<Image>().sprite = Tcubey;
        }
        if (Random.Range(0, 1) > 0.5f)
        {
            imgs[0].GetChild(cubeYlist[blackNum]).GetComponent<Image>().sprite = Tcubey;
        }
        else
        {
            imgs[0].GetChild(cubeYlist[blackNum]).GetComponent<Image>().sprite = Tcubey;
        }
        GameTempData.trueNum = cubeYlist[blackNum]; // 答案 就在这里了 这时候随机
    }
    /// <summary>
    /// Shuffles in place in the Fisher-Yates manner: each position i swaps with a random position
    /// from i to the end, and the same list object is returned.
    /// </summary>
    private List<T> Shuffle<T>(List<T> original)
    {
        System.Random ran = new System.Random();
        int index = 0;
        T temp;
        for (int i = 0; i < original.Count; i++)
        {
            index = ran.Next(i, original.Count);
            if (index != i)
            {
                temp = original[i];
                original[i] = original[index];
                original[index] = temp;
            }
        }
        return original;
    }
    public IEnumerator count_down()
    {
        while (ctime > 0)
        {
            yield return new WaitForSeconds(1);
            ctime--;
            if (ctime <= 0)
            {
                ctime = 0;
                TGameOver();
            }
            GameTempData.changeTimeorLife(ctime, false, -1);
            count_down();
        }
    }
    private void TGameOver()
    {
        GameTempData.playerSoundNum = 10;
        EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
        print("over");
        EventCtrl.Instance.DispatchEvent(EventType.GameOver);
        OnDestroy();
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
