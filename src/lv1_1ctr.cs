/*
 * Runs a timed odd-colour-out round: a grid of child images is tinted one palette colour, and one
 * random cell gets a darker shade that the player must click. CreateImg builds each round,
 * ImgClick scores a hit and builds the next round or takes five seconds off for a miss, and
 * count_down ticks the shared ctime once a second. TGameOver raises GameOver, then stops the
 * coroutines and removes the event listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class lv1_1ctr : MonoBehaviour
{
    public GridLayoutGroup imgcs;
    public Color[] colors;
    private Color qcolors;
    private int addNum;
    private int x = 2;
    private int y = 2;
    int ctime = 60;
    void Start()
    {
        GameTempData.texts[1].text = ctime + "";
        CreateImg();
        EventCtrl.Instance.AddListener(EventType.StartGame, StartGame);
        StartGame();
    }
    void StartGame()
    {
        StartCoroutine(count_down());
        EventCtrl.Instance.AddListener(EventType.colorUpDate, CreateImg);
    }
    private void CreateImg()
    {
        addNum++;
        qcolors = colors[addNum % colors.Length];
        // The shade gap is 0.3 - jindu * 0.3 with jindu = addNum / 20 capped at 0.8, so the odd
        // cell starts 0.285 darker per channel in round 1 and narrows to 0.06 from round 16 on.
        float jindu = addNum / 20f;
        if (jindu >= 0.8f)
        {
            jindu = 0.8f;
        }
        qcolors.r -= 0.3f - jindu * 0.3f;
        qcolors.g -= 0.3f - jindu * 0.3f;
        qcolors.b -= 0.3f - jindu * 0.3f;

        // Rows and columns grow by one in rounds 3, 7, 11 and so on, so the 2x2 start becomes 3x3
        // in round 3.
        if (addNum % 4 == 3)
        {
            x++;
            y++;
        }
        // Integer division fits x cells and x - 1 ten-unit gaps into 450 units, e.g. x = 3 gives
        // 430 / 3 = 143.
        imgcs.cellSize = new Vector2((450 - 10 * (x - 1)) / x, (450 - 10 * (y - 1)) / y);
        int qnum;      
        // Cells are cloned from the first child and never removed, so every child takes part in
        // the recolouring below.
        while (this.transform.childCount < x * y)
        {
            Instantiate(this.transform.GetChild(0), Vector3.zero, Quaternion.identity, this.transform);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).name = "err";
            transform.GetChild(i).GetComponent<Image>().color = colors[addNum % colors.Length];
        }

        qnum = Random.Range(0, 100) % transform.childCount;

        transform.GetChild(qnum).name = "true";
        transform.GetChild(qnum).GetComponent<Image>().color = qcolors;
    }
    public void ImgClick(Transform ts)
    {
        if (ts.name == "err")
        {
            ctime -= 5;
            GameTempData.playerSoundNum = 5;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            GameTempData.anis[1].Play("Count_down");
            if (ctime < 0)
            {
                ctime = 0;
                TGameOver();
            }
            GameTempData.texts[1].text = ctime + "";
        }
        else if (ts.name == "true")
        {
            GameTempData.playerSoundNum = 4;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            CreateImg();
            GameTempData.changeScore(1);
        }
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
            GameTempData.texts[1].text = ctime + "";
            count_down();
        }
    }
    private void TGameOver()
    {
        print("over");
        EventCtrl.Instance.DispatchEvent(EventType.GameOver);
        OnDestroy();
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
        EventCtrl.Instance.PopListener(EventType.colorUpDate, CreateImg);
        EventCtrl.Instance.PopListener(EventType.StartGame, StartGame);
    }
}
