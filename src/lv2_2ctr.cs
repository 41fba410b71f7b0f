/*
 * Runs a 7×7 memory grid in which a sequence of cells is shown colored and numbered for three
 * seconds, then covered, and the player must click them back in numbered order. CreateImg clones
 * the first child up to 49 cells and fills imglist with their child indices. RandNumShow then
 * starts each round from imglist after GameTempData.Shuffle, and its first memoryNum entries are
 * the targets. Each cell's GameObject name doubles as state: "false" means ignored, otherwise it
 * holds the cell's own child index. WhiteColor opens input, lv2_2_ImgClick checks clicks against
 * checkTime, and TGameOver ends the game on a wrong click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 记忆组件-2
/// </summary>
/// 
public class lv2_2ctr : MonoBehaviour
{
    /// <summary>
    /// Colors are picked by sequence position with % colors.Length, so sequences longer than the
    /// array reuse colors from the start.
    /// </summary>
    Color[] colors = new Color[11] { new Color(0.7f, 1, 0.6f), new Color(0.6f, 1, 1), new Color(0.65f, 0.75f, 1), new Color(1, 0, 0), new Color(1, 0, 1), new Color(0, 1, 0), new Color(1, 0.8f, 0), new Color(1, 0.8f, 0), new Color(1, 0f, 0f), new Color(1, 0, 0), new Color(218, 1, 0) };
    List<int> imglist = new List<int>();
    private int memoryNum = 3;//需要记忆的球个数
    public Color hidecolor;





    /// <summary>
    /// Position in imglist of the next cell the player must click; RandNumShow sets it back to 0
    /// each round.
    /// </summary>
    int checkTime = 0;//检测用户点击
    bool canClick = false;
    // Start is called before the first frame update
    void Start()
    {
        canClick = false;
        CreateImg();
        GameTempData.texts[1].text = "1";
    }
    private void CreateImg()
    {
        imglist.Add(0);
        int imgCount = transform.childCount;
        // With a single template child, imglist ends as 0 through 48, one entry per cell.
        while (transform.childCount < 7 * 7)
        {
            imglist.Add(imgCount);
            Instantiate(transform.GetChild(0), Vector3.zero, Quaternion.identity, transform);
            imgCount++;
        }
        RandNumShow(3);
    }
    void RandNumShow(int _clickNum)
    {
        memoryNum = _clickNum;
        checkTime = 0;
        GameTempData.Shuffle(imglist);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Image>().color = hidecolor;
            transform.GetChild(i).GetChild(0).GetComponent<Text>().text = "";
            transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(i).name = "false";
        }
        for (int i = 0; i < memoryNum; i++)
        {
            transform.GetChild(imglist[i]).GetComponent<Image>().color = colors[i % colors.Length];
            transform.GetChild(imglist[i]).GetChild(0).GetComponent<Text>().text = (i + 1) + "";
            // Naming the cell after its own child index lets the click handler compare the name
            // with imglist[checkTime].
            transform.GetChild(imglist[i]).name = imglist[i] + "";

        }
        // canClick is only set inside WhiteColor, so input stays closed for these three seconds.
        Invoke("WhiteColor", 3);
    }
    void WhiteColor()
    {
        for (int i = 0; i < memoryNum; i++)
        {
            transform.GetChild(imglist[i]).GetChild(1).gameObject.SetActive(true);
            transform.GetChild(imglist[i]).GetChild(0).GetComponent<Text>().text = "";
        }
        canClick = true;
    }
    void ShowNumber()
    {
        for (int i = 0; i < memoryNum; i++)
        {
            transform.GetChild(imglist[i]).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(imglist[i]).GetChild(0).GetComponent<Text>().text = (i + 1) + "";
        }
    }

    public void lv2_2_ImgClick(GameObject target)
    {
        if (!GameTempData.isplaying)
            return;
        if (!canClick) return;

        // Cells named "false" are blanks or already found. A target only counts when it is the
        // checkTime-th in order: with imglist starting [17, 4, 30], the first correct click must
        // be the cell named "17".
        if (target.name != "false")
        {
            Debug.Log(target.name + "--" + imglist[checkTime]);
            if (target.name == imglist[checkTime] + "")
            {
                // Renaming the found cell to "false" makes further clicks on it do nothing.
                target.name = "false";
                target.GetComponent<Image>().color = colors[checkTime % colors.Length];
                target.transform.GetChild(1).gameObject.SetActive(false);
                target.transform.GetChild(0).GetComponent<Text>().text = (checkTime + 1) + "";
                checkTime++;
                if (checkTime >= memoryNum)
                {
                    canClick = false;
                    Debug.Log("next");
                    // RandNumShow resets checkTime and lengthens the sequence by one; the sound
                    // and score below still apply to this last click.
                    RandNumShow(memoryNum + 1);

                }


                GameTempData.playerSoundNum = 4;
                EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
                GameTempData.changeScore(1);
            }
            else
            {
                GameTempData.changeTimeorLife(0, true, -1);
                TGameOver();
                Debug.Log(false);
            }

        }

    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    void TGameOver()
    {
        // Reveals the numbers of the whole sequence so the correct order is visible before
        // GameOver.
        ShowNumber();
        GameTempData.playerSoundNum = 10;
        EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
        GameTempData.isplaying = false;
        StartCoroutine(GameTempData.DelayFuc(() => { EventCtrl.Instance.DispatchEvent(EventType.GameOver);}, 1));

    }

 
}
