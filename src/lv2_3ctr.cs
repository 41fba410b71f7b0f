/*
 * Runs a find-the-exit game on a 4×4 grid of 16 cells. Monsters and an exit are shown, then
 * covered, the grid is spun in 90-degree steps, and the player is steered cell by cell. After
 * GameTempData.Shuffle, imglist's first monsterNum entries are monsters, the next is the exit and
 * the one after is the player's start; with six entries, monsterNum may be at most 4, and LevelEnd
 * caps it at 3. Each round chains through delayed calls: RandNumShow, FullImg after 3 s, RotateBox
 * repeated rotateTime times, ShowPlayer, then playerMove until LevelOver and LevelEnd start a
 * harder round or end the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 出口寻找
/// </summary>
public class lv2_3ctr : MonoBehaviour
{
    /// <summary>
    /// 0 monsters
    /// 1 outdoor
    /// </summary>
    public Sprite[] ImgSPs;
    public Transform player;
    public Transform moveps;
    /// <summary>
    /// Monster cells this round, starting at 1.
    /// </summary>
    int monsterNum = 1;
    /// <summary>
    /// allrotateTime counts won rounds plus one; rotateTime counts the spins left in the current
    /// round.
    /// </summary>
    int allrotateTime = 1;
    int rotateTime = 1;
    /// <summary>
    /// Accumulated grid angle; it is not reset between rounds, so each round spins on from where
    /// the last one stopped.
    /// </summary>
    int rotateAngle = 0;
    int playerposNum = 0;
    /// <summary>
    /// Candidate cells for monsters, exit and player start.
    /// </summary>
    List<int> imglist = new List<int>() { 0, 2, 3, 8, 9, 11 };
    bool iswin = false;
    // Start is called before the first frame update
    void Start()
    {
        CreateImg();
    }

    private void CreateImg()
    {
        while (transform.childCount < 16)
        {
            Instantiate(transform.GetChild(0), Vector3.zero, Quaternion.identity, transform);
        }
        RandNumShow();
        GameTempData.texts[1].text = "1";
    }
    void RandNumShow()
    {
        GameTempData.Shuffle(imglist);
      

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetChild(0).GetComponent<Image>().enabled = false;
        }
        for (int i = 0; i < monsterNum; i++)
        {
            transform.GetChild(imglist[i]).GetChild(0).GetComponent<Image>().sprite = ImgSPs[0];
            transform.GetChild(imglist[i]).GetChild(0).GetComponent<Image>().enabled = true;
            // Restoring unit scale undoes the 0.6 width a cell keeps from being the exit in an
            // earlier round.
            transform.GetChild(imglist[i]).GetChild(0).transform.localScale =Vector3.one;
        }
        transform.GetChild(imglist[monsterNum]).GetChild(0).GetComponent<Image>().sprite = ImgSPs[1];
        transform.GetChild(imglist[monsterNum]).GetChild(0).GetComponent<Image>().enabled = true;
        transform.GetChild(imglist[monsterNum]).GetChild(0).transform.localScale = new Vector3(0.6f, 1, 1);
        StartCoroutine(GameTempData.DelayFuc(FullImg, 3));
    }
    void FullImg()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetChild(1).GetComponent<Animator>().Play("lv2_3mDown");
        }

        StartCoroutine(GameTempData.DelayFuc(RotateBox,1));
    }

    void RotateBox()
    {

        // Random.Range(0, 10) yields 0 to 9, so the grid turns +90 with 4 chances in 10 and -90
        // otherwise.
        if (Random.Range(0, 10) > 5)
        {
            rotateAngle += 90;
        }
        else
        {
            rotateAngle -= 90;
        }
        // Keeps the angle within one turn: -270 minus 90 gives -360, which becomes 0.
        rotateAngle %= 360;
        transform.DOLocalRotate(new Vector3(0, 0, rotateAngle), 1,RotateMode.Fast);


        rotateTime--;
        // Each spin lasts 1 s and the next starts 1.1 s later, so spins never overlap.
        if (rotateTime >  0)
        {
            StartCoroutine(GameTempData.DelayFuc(RotateBox, 1.1f));
        }
        else
        {
            // After the last spin, moveps turns to match the grid and every cell is
            // counter-rotated instantly so its contents stay upright.
            moveps.DOLocalRotate(new Vector3(0, 0, rotateAngle), 1, RotateMode.Fast);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).DOLocalRotate(new Vector3(0, 0, -rotateAngle), 0, RotateMode.Fast);
            }
            StartCoroutine(GameTempData.DelayFuc(ShowPlayer, 1.1f));
        }
        
    }

    void ShowPlayer()
    {
        GameTempData.playSound(15);
        // The start cell is the imglist entry right after the exit.
        playerposNum = imglist[monsterNum+1];
        player.transform.position = transform.GetChild(playerposNum).transform.position;
        player.gameObject.SetActive(true);

    }
    public void playerMove(int _Type)
    {
        // The pad only moves the player while it is shown on the grid.
        if (!GameTempData.isplaying || !player.gameObject.activeSelf)
            return;
        // Moves follow grid child order, not screen direction: 0 and 1 step a row back or forward,
        // 2 and 3 step within the row. From cell 5, case 2 goes to 4; from 4, 4 % 4 - 1 is -1, so
        // the player stays.
        switch (_Type)
        {
            case 0:
                if (playerposNum-4 > -1)
                    playerposNum -= 4;
                break;
            case 1:
                if (playerposNum + 4 < transform.childCount)
                    playerposNum += 4;
                break;
            case 2:
                if (playerposNum%4-1 > -1)
                    playerposNum -= 1;
                break;
            case 3:
                if (playerposNum % 4 + 1 < 4)
                    playerposNum += 1;
                break;
        }
        // The sound and move tween run even when an edge blocked the step.
        GameTempData.playSound(17);
        player.transform.DOMove(transform.GetChild(playerposNum).transform.position, 0.5f);
        // Reaching the exit wins. Only monster cells end the round as a loss; any other cell just
        // waits for the next move.
        if (playerposNum == imglist[monsterNum])
        {
            LevelOver(true);
            GameTempData.playSound(4);
            GameTempData.changeScore(1);
        }
        else
        {
            for (int i = 0; i < monsterNum; i++)
            {
                if (playerposNum == imglist[i])
                {
                    GameTempData.changeTimeorLife(0, true);
                    GameTempData.playSound(16);
                    LevelOver(false);
                    return;
                }
            }
        }
    }

    void LevelOver(bool _isWin)
    {
        iswin = _isWin;
        player.gameObject.SetActive(false);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetChild(1).GetComponent<Animator>().Play("lv2_3mmUp");
        }
        
        // iswin carries the result into the delayed LevelEnd after the covers finish rising.
        StartCoroutine(GameTempData.DelayFuc(()=> { LevelEnd(iswin); }, 1.1f));
    }
    void LevelEnd(bool isWin)
    {
        if (isWin)
        {
            // Monsters grow on the third and sixth wins: on the third win allrotateTime is 3, so
            // monsterNum becomes 2, and on the sixth it becomes 3.
            if (allrotateTime % 3 == 0)
            {
                monsterNum++;
            }
            if (monsterNum>3)
            {
                monsterNum = 3;
            }
            allrotateTime++;
            // Spins per round equal the round number, capped at 6.
            rotateTime = allrotateTime;
            if (rotateTime > 6)
            {
                rotateTime = 6;
            }
            RandNumShow();
        }
        else
        {
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            GameTempData.isplaying = false;
            StartCoroutine(GameTempData.DelayFuc(() => { EventCtrl.Instance.DispatchEvent(EventType.GameOver); },1));
        }
    }

}
