/*
 * Runs a dodge game in which the player drags a plane around a bounded area while bullets cross
 * the field between edges. Score grows every three seconds survived. Update turns mouse drags into
 * plane moves and heading, and Count_down spawns bullets at a shrinking interval through Bullet
 * and GetPos. Count_up awards points, and OnTriggerEnter2D takes a life per hit. Bullets are
 * pooled as children of bullets: inactive ones are reused before a clone of the first child is
 * made, and both coroutines stop once life reaches 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 追击弹幕
/// </summary>
public class lv3_3ctr : MonoBehaviour
{
    public Transform bullets;
    /// <summary>
    /// World-space mouse point from the previous dragged frame; Vector3.zero marks that none is
    /// recorded yet.
    /// </summary>
    Vector3 lastMousePosition = Vector3.zero;
    float delay_time = 0.3f;
    int life = 3;//生命
    public Animator anis;
    bool isMouseDown = false;
    Vector3 spos = new Vector3(0, 1f, 0);// 上次拖动的位置
    public AudioSource bgm;
    /// <summary>
    /// Dragged frames since spos was last refreshed.
    /// </summary>
    int fbs = 0;
    void Start()
    {
        StartCoroutine(Count_down());
        StartCoroutine(Count_up());
        GameTempData.texts[1].text = "3";
    }

    void Update()
    {
        if (life > 0 && GameTempData.isplaying)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isMouseDown = true;
                spos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                isMouseDown = false;
                lastMousePosition = Vector3.zero;
            }
            if (isMouseDown)
            {
                // The first held frame only records the mouse point, so the plane starts moving on
                // the second frame.
                if (lastMousePosition != Vector3.zero)
                {
                    Vector3 moved = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                    // A move is applied only if the plane stays within |x| < 250 and |y| < 355;
                    // otherwise it is dropped whole rather than clamped.
                    if (Mathf.Abs(transform.position.x + moved.x) < 250 && Mathf.Abs(transform.position.y + moved.y) < 355)
                    {
                        transform.position += moved;
                    }
                    // The heading is the screen direction from spos to the current mouse point.
                    if (spos != Input.mousePosition)
                    {
                        Vector3 newDir = Input.mousePosition - spos; 
                        newDir = newDir.normalized;
                        transform.up = newDir;
                    }
                    fbs++;
                    // spos is refreshed every 21 dragged frames, so the heading follows recent
                    // drag direction rather than the original press point.
                    if (fbs>20)
                    {
                        fbs = 0;
                        spos = Input.mousePosition;
                    }
                
                }
                lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }

    }
    void FollowMouseRotate()
    {
        Vector3 newDir = Input.mousePosition-spos;
        newDir = newDir.normalized;
        transform.up = newDir;

    }
    /// <summary>
    /// 生成子弹
    /// </summary>
    void Bullet()
    {
        // 0 to 99 modulo 4 gives each side 25 chances in 100.
        int Randnum = Random.Range(0, 100) % 4;
        //优先检测已有子弹
        for (int i = 0; i < bullets.childCount; i++)
        {
            if (!bullets.GetChild(i).gameObject.activeSelf)
            {
                bullets.GetChild(i).transform.position = GetPos(Randnum);
                bullets.GetChild(i).gameObject.SetActive(true);
                // A bullet travels for 3 s from side Randnum to side Randnum + 1, wrapping from
                // bottom to top, top to left, left to right and right to bottom. When it arrives,
                // it is deactivated back into the pool.
                bullets.GetChild(i).transform.DOMove(GetPos(Randnum+1), 3).OnComplete(() => { Activefalse(bullets.GetChild(i).gameObject); });
                return;
            }
        }
        //生成新的子弹
        Transform bullet = Instantiate(bullets.GetChild(0), GetPos(Randnum), Quaternion.identity, bullets);
        
        bullet.transform.DOMove(GetPos(Randnum + 1), 3).OnComplete(() => { Activefalse(bullet.gameObject); });
    }
    void Activefalse(GameObject obj)
    {
        obj.SetActive(false);
    }
    public IEnumerator Count_down()
    {
        while (life > 0)
        {
            #region 子弹计数
            Bullet();
            // The interval shrinks by 0.0015 per bullet from 0.3 until it is no longer above 0.05,
            // about 167 bullets in.
            if (delay_time > 0.05)
            {
                delay_time -= 0.0015f;
            }
            Count_down();
            #endregion
            yield return new WaitForSeconds(delay_time);
        }
    }

    public IEnumerator Count_up()
    {
        while (life > 0)
        {
            yield return new WaitForSeconds(3f);//3秒得分
            // life is checked again because a hit may have ended the game during the wait.
            if (life > 0)
            {
                GameTempData.changeScore(3);
                GameTempData.playerSoundNum = 4;
                EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            }
            Count_up();
        }
    }
    /// <summary>
    /// 根据随机数获取生成坐标
    /// </summary>
    /// <param name="randNum"></param>
    /// <returns></returns>
    Vector3 GetPos(int randNum)
    {
        Vector3 pos = new Vector3(0, 0);
        // Random.Range with ints excludes the upper bound, so x runs from -290 to 279 and y from
        // -400 to 399; randNum 4 wraps to side 0.
        switch (randNum % 4)
        {
            case 0:
                pos.x = Random.Range(-290, 280);
                pos.y = -400;
                break;
            case 1:
                pos.x = Random.Range(-290, 280);
                pos.y = 400;
                break;
            case 2:
                pos.y = Random.Range(-400, 400);
                pos.x = -300;
                break;
            case 3:
                pos.y = Random.Range(-400, 400);
                pos.x = 300;
                break;
        }
        return pos;
    }
    /// <summary>
    /// 被击中
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Every trigger contact costs one life; at zero the plane explodes and GameOver fires
        // after one second. A plane that has exploded takes no more hits.
        if (life <= 0)
            return;
        life--;
        if (life <= 0)
        {
            life = 0;
            anis.Play("planeBoom");
            bgm.Stop();
            GameTempData.isplaying = false;
            StartCoroutine(GameTempData.DelayFuc(() => {gameObject.SetActive(false); EventCtrl.Instance.DispatchEvent(EventType.GameOver); }, 1));
        }
        else
        {
            anis.Play("planehurt");
        }
        GameTempData.playerSoundNum = 10;
        EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
        GameTempData.changeTimeorLife(life, true, -1);
        // The hit bullet is deactivated and its tween paused, so Bullet can take it from the pool
        // again.
        other.gameObject.SetActive(false);
        other.transform.DOPause();
        return;

    }





}
