/*
 * Runs a catch-the-falling-stick game. The upper hand rises, comes back holding the stick and lets
 * it drop after a random pause, and the player clicks to catch it. HandMoveUP, HandMoveDown,
 * StickDown and StickMove chain through tween callbacks and a delay. Update judges the single
 * click allowed while canGrab is set: a catch inside the window scores and restarts the chain, and
 * any other click ends the game.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class lv3_1ctr : MonoBehaviour
{
    public Sprite[] handsp;
    public Transform upHand;
    public Image upHandsp, playerHandsp;
    bool canGrab = false;
    public Transform gunzhi;
    public Color hidecolor;
    /// <summary>
    /// Duration of each drop. It falls by 0.1 per drop down to 0.1, so the first three drops take
    /// 1.2, 1.1 and 1.0 seconds.
    /// </summary>
    float DownTime = 1.2f;

    // Start is called before the first frame update
    void Start()
    {
        GameTempData.texts[1].text = "1";
        HandMoveUP();
    }
    void HandMoveUP()
    {
        gunzhi.gameObject.SetActive(false);
        playerHandsp.sprite = handsp[0];
        upHandsp.sprite = handsp[0];
        upHand.DOBlendableMoveBy(new Vector3(0, 300, 0), 1).OnComplete(() => { HandMoveDown(); });
    }
    void HandMoveDown()
    {
        gunzhi.gameObject.SetActive(true);
        upHandsp.sprite = handsp[1];
        // Each round restarts the stick at local y 208, above the catch window.
        gunzhi.transform.localPosition = new Vector3(0, 208f, 0);
        upHand.DOBlendableMoveBy(new Vector3(0, -300, 0), 1f).OnComplete(() => { StickDown(); });

      

    }
    void StickDown()
    {
        canGrab = true;
        // canGrab opens before the drop, so a click during the 0.1 to 3 s wait finds the stick
        // still at the top and fails.
        StartCoroutine(GameTempData.DelayFuc(() => { StickMove(); }, Random.Range(0.1f, 3)));
    }
    void StickMove()
    {
        upHandsp.sprite = handsp[0];
        gunzhi.DOBlendableMoveBy(new Vector3(0, -800f, 0), DownTime);
        DownTime -= 0.1f;
        if (DownTime <= 0.1)
        {
            DownTime = 0.1f;
        }
    }
    private void Update()
    {
        if (canGrab)
        {
            if (Input.GetMouseButtonDown(0))//检测到鼠标点击时
            {
                if (!GameTempData.isplaying)
                    return;
                playerHandsp.sprite = handsp[1];
                canGrab = false;
                // The catch window is local y strictly between -332 and -48.
                if (gunzhi.localPosition.y < -48 && gunzhi.localPosition.y > -332)//到
                {
                    gunzhi.DOPause();
                    StartCoroutine(GameTempData.DelayFuc(() => { HandMoveUP(); }, 1));
                    GameTempData.playerSoundNum = 4;
                    EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
                    GameTempData.changeScore(1);

                }
                else//不到
                {
                    GameTempData.changeTimeorLife(0, true, -1);
                    GameTempData.playerSoundNum = 10;
                    EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
                    GameTempData.isplaying = false;
                    StartCoroutine(GameTempData.DelayFuc(() => { EventCtrl.Instance.DispatchEvent(EventType.GameOver); }, 1));
                }


            }
        }

    }
}
