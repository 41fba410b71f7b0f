/*
 * Runs a timed card-sorting game. A stack of seven cards under cradspos, each named "0" or "1" for
 * its type, is swiped left or right, and every swipe is checked against the front card. Sibling
 * index orders the stack: child 6 is in front at full size, and child 0 is a spare that CardMove
 * refills and slides in at the back. CardReset then moves the swiped card to index 0, so it
 * becomes the next spare. count_down ticks ctime once a second and ends the game at zero, and
 * wrong swipes cost five seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

/// <summary>
/// 太多牌
/// </summary>
public class lv3_2ctr : MonoBehaviour
{
    public GameObject[] crads;
    public Transform cradspos;
    public Sprite[] sps;
    int disy = 35;//高度
    /// <summary>
    /// Remaining seconds on the clock.
    /// </summary>
    int ctime = 60;
    bool isMoving = false;
    // Start is called before the first frame update
    void Start()
    {
        CreateCards();
        StartCoroutine(count_down());
        GameTempData.texts[1].text = "" + ctime;
    }
    void CreateCards()
    {



        for (int i = 0; i < 7; i++)
        {
            // Random.Range(0, 50) yields 0 to 49, and 25 of them are even, so both card types are
            // equally likely.
            if (Random.Range(0, 50) % 2 == 0)
            {
                Instantiate(crads[0], Vector3.zero, Quaternion.identity, cradspos).name = "0";
            }
            else
            {
                Instantiate(crads[1], Vector3.zero, Quaternion.identity, cradspos).name = "1";
            }
        }
        // Child 6 sits at y 0 with scale 1. Each lower index is one disy higher and 0.03 smaller,
        // so child 0 ends at y 210 with scale 0.82.
        for (int i = 6; i >= 0; i--)
        {
            cradspos.GetChild(i).transform.position = new Vector3(0, (6 - i) * disy, 0);
            float Scale = 1 - (6 - i) * (3f / 100f);
            cradspos.GetChild(i).transform.localScale = new Vector3(Scale, Scale, Scale);
        }
        // Child 0 is hidden as the spare slot recycled by CardMove.
        cradspos.GetChild(0).gameObject.SetActive(false);
    }

    public void AClick(int _type)
    {
        if (!GameTempData.isplaying)
            return;
        // isMoving blocks input until CardReset reorders the stack 0.1 seconds later.
        if (!isMoving)
        {
            isMoving = true;
            switch (_type)
            {
                case 0:
                    CardMove(true);
                    break;
                case 1:
                    CardMove(false);
                    break;
            }
            // Compared against the front card's name, which still holds the card just sorted since
            // the sibling order changes only in CardReset.
            if ((_type + "") == cradspos.GetChild(6).name)
            {
                GameTempData.playerSoundNum = 4;
                EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
                GameTempData.changeScore(1);
            }
            else
            {
                // A wrong swipe takes 5 seconds off the clock; the stored value is clamped at 0
                // afterwards.
                ctime -= 5;
                GameTempData.changeTimeorLife(ctime, true, -5);
                if (ctime <= 0)
                {
                    ctime = 0;
                }
                GameTempData.playerSoundNum = 10;
                EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            }
        }
    }

    void CardMove(bool isleft)
    {
        Transform selectedCard = cradspos.GetChild(6).transform;
        if (isleft)
        {
            selectedCard.GetComponent<Animator>().Play("lv3_2cradlmove");
        }
        else
        {
            selectedCard.GetComponent<Animator>().Play("lv3_2cradrmove");
        }
        cradspos.GetChild(0).gameObject.SetActive(true);
        // Cards 5 to 1 tween one slot forward: child 5 goes to y 0 with scale 1, and child 1 goes
        // to y 140 with scale 0.88.
        for (int i = 5; i > 0; i--)
        {
            cradspos.GetChild(i).transform.DOMove(new Vector3(0, (5 - i) * disy, 0), 0.1f);
            float Scale = 1 - (5 - i) * 0.03f;
            cradspos.GetChild(i).transform.DOScale(new Vector3(Scale, Scale, Scale), 0.1f);
        }
        // Random.Range(0, 100) > 50 holds for 51 to 99, 49 chances in 100, for a type-0 card; the
        // name always matches the sprite index.
        if (Random.Range(0, 100) > 50)
        {
            cradspos.GetChild(0).GetComponent<Image>().sprite = sps[0];
            cradspos.GetChild(0).name = "0";
        }
        else
        {
            cradspos.GetChild(0).GetComponent<Image>().sprite = sps[1];
            cradspos.GetChild(0).name = "1";
        }
        // The spare starts at 7 * disy = 245 and slides to 175, the back slot that index 1 takes
        // once CardReset reorders the stack.
        cradspos.GetChild(0).transform.position = new Vector3(0, 7 * disy, 0);
        float Scale1 = 0.85f;
        cradspos.GetChild(0).transform.localScale = new Vector3(Scale1, Scale1, Scale1);
        cradspos.GetChild(0).transform.DOMove(new Vector3(0, 5 * disy, 0), 0.1f);
        cradspos.GetChild(0).gameObject.SetActive(true);
        cradspos.GetChild(0).GetComponent<Animator>().Play("lv3_2idel");
        StartCoroutine(GameTempData.DelayFuc(()=> { CardReset(); }, 0.1f));

    }
    /// <summary>
    /// 位置从复原
    /// </summary>
    void CardReset()
    {
        // Moving the front card to index 0 shifts every other card up one index, which matches the
        // y and scale that CreateCards' formula gives each new index.
        cradspos.GetChild(6).SetSiblingIndex(0);
        isMoving = false;
    }
    public IEnumerator count_down()
    {
        // Each second ctime drops by one and is reported. At zero the game stops, and GameOver
        // follows one second later.
        while (ctime > 0)
        {
            yield return new WaitForSeconds(1);
            ctime--;
            if (ctime <= 0)
            {
                ctime = 0;
                GameTempData.isplaying = false;
                StartCoroutine(GameTempData.DelayFuc(() => { EventCtrl.Instance.DispatchEvent(EventType.GameOver); }, 1));
            }
            GameTempData.changeTimeorLife(ctime, false);
            count_down();
        }
    }
}
