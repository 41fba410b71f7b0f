/*
 * Runs a hold-to-ask novelty answer: the player holds a button, and a release after at least three
 * seconds raises lieEnd, which this component handles itself by cycling three lights and settling
 * on one of three result texts. mouseDown records the press time and swaps the lights for the hold
 * indicator tras[3], and mouseUp judges the hold length. The shared canStart flag is cleared by
 * lieEnd and set again by count_down, so presses during the light cycle are ignored.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class lieCtr : MonoBehaviour
{
    private bool canStart=true;
    public Transform[] tras;
    public Animator[] anis;
    public Text text;
    private float curtime;
    private int randtime = 6;
    private bool hold;
    private int startindex;
    void Start()
    {
        EventCtrl.Instance.AddListener(EventType.lieEnd, lieEnd);
    }
    public void mouseDown()
    {
        if (canStart)
        {
            hold = true;
            tras[3].gameObject.SetActive(true);
            for (int i = 0; i < 3; i++)
            {
                tras[i].gameObject.SetActive(false);
            }
            curtime = Time.time;
            text.text = "一直按住按钮";
            // The delayed prompt checks hold when it fires, so a release within two seconds leaves
            // the first prompt in place.
            StartCoroutine(GameTempData.DelayFuc(() => { if (hold) { text.text = "问一个问题！ \n（说完之后放开）"; } }, 2f));
            Debug.Log(curtime);
        }
    }
    public void mouseUp()
    {
        if (canStart)
        {
            if (Time.time - curtime >= 3)
            {
                // The ad event is raised two seconds later, while lieEnd is dispatched right away.
                StartCoroutine(GameTempData.DelayFuc(() => {
                    EventCtrl.Instance.DispatchEvent(EventType.ShowvideoAD);
                }, 2f));
                EventCtrl.Instance.DispatchEvent(EventType.lieEnd);
            }
            else
            {
                text.text = "放开的太快！ \n请重试";
            }
            hold = false;
            tras[3].gameObject.SetActive(false);
        }
    }
    private void lieEnd()
    {
        text.text = "分析中..";
        for (int i = 0; i < 3; i++)
        {
            tras[i].gameObject.SetActive(true);
        }
        // Integer Random.Range excludes its maximum, so randtime is 6 to 11 half-second steps, and
        // the final index is (randtime - 1) % 3: for example, 7 steps end on index 0. The six
        // values therefore land on each result twice.
        randtime = Random.Range(6, 12);
        startindex = 0;
        StartCoroutine(count_down());
        canStart = false;
    }
    void LightChange(int _index)
    {
        for (int i = 0; i < 3; i++)
        {
            tras[i].gameObject.SetActive(true);
        }
        tras[_index].gameObject.SetActive(false);
    }
    public IEnumerator count_down()
    {
        while (randtime > 0)
        {
            yield return new WaitForSeconds(0.5f);
            randtime--;
            LightChange(startindex);
            if (randtime <= 0)
            {
                switch (startindex)
                {
                    case 0:
                        text.text = "真！\n保持按住接着玩";
                        break;
                    case 1:
                        text.text = "可能！\n保持按住接着玩";
                        break;
                    case 2:
                        text.text = "假！\n保持按住接着玩";
                        break;
                    default:
                        break;
                }
                canStart = true;
            }
            else
            {
                startindex++;
                startindex = startindex % 3;
            }
            count_down();

        }
    }

    private void OnDestroy()
    {
        EventCtrl.Instance.PopListener(EventType.lieEnd, lieEnd);
    }
}
