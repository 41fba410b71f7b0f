/*
 * Runs a stick-bridge game, one round at a time. Createstick_Cube spawns a stick and a target
 * platform a random gap away. Update grows the stick while the mouse is held and tips it over on
 * release. One second later, StickDown ends the game when the stick is short, or PlayerMove walks
 * the character across. PlayerDown then either drops an overshooting player or scrolls everything
 * back and starts the next round. cubefabs holds the platform the player stands on, and each
 * round's positions are measured from it.
 */
using DG.Tweening;
using UnityEngine;

public class lv4_1ctr : MonoBehaviour
{
    public Transform stickfabs;
    public Animator anis;

    Transform cubefabs;
    Transform cur_stick;
    Transform target_cube;
    Vector2 addy;
    private float discube;
    public Transform sceneObj;

    private int life=1;
    private bool isMouseDown;
    private int soundNum;
    private bool isDown;
    private bool isReleased;
    private float disx;

    void Start()
    {
        cubefabs=sceneObj.Find("ps1");
        Createstick_Cube();
    }

    //创建立方体
    private void Createstick_Cube()
    {
        target_cube=Instantiate(cubefabs,Vector3.zero,Quaternion.identity,sceneObj);
        cur_stick=Instantiate(stickfabs,Vector3.zero,Quaternion.identity,sceneObj);
       
        cur_stick.transform.position=new Vector3(cubefabs.position.x+100,1300,0);
        // Integer gap in [350, 700), stored as a float.
        discube = Random.Range(350,700);
 
        target_cube.transform.position=new Vector3(cubefabs.position.x+discube,-1400,0);
           
        cur_stick.DOMoveY(-531,1f);
        target_cube.DOMoveY(-781,1f);
        // Growth starts from the new stick's prefab size.
        addy = cur_stick.GetComponent<RectTransform>().sizeDelta;
        isReleased = false;

    }

    void Update()
    {
        //按下鼠标
        // Each stick takes one press: none while it turns, the player walks or after the game ends.
        if(Input.GetMouseButtonDown(0) && !isReleased)
        {
            isMouseDown=true;
        }
         //松开鼠标
        if(Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown=false;
            isReleased=true;
            cur_stick.DOLocalRotate(new Vector3(0,0,-90),1f);
            // Short stick: with a 500 gap, a stick of 250 fails because 500 > 450.
            if(discube > cur_stick.GetComponent<RectTransform>().sizeDelta.y+200)
            {
                StartCoroutine(GameTempData.DelayFuc(StickDown,1f));
            }else
            {
              
                StartCoroutine(GameTempData.DelayFuc(PlayerMove,1f));
            }
       
        }
        //拉伸棍子
        if(isMouseDown)
        {
            soundNum++;
            if(soundNum%15==0)
                GameTempData.playSound(9);
            // Adds 3 units per frame, so growth speed depends on the frame rate.
            addy.y+=3;
            cur_stick.GetComponent<RectTransform>().sizeDelta = addy;
        }
    }
    //角色移动过去
    private void PlayerMove()
    {
     
        disx= target_cube.transform.position.x-transform.position.x;
        anis.Play("peoplemove");
        // Overshoot: the stick reaches past the target platform, so the player will walk off its
        // far end.
        if(cur_stick.GetComponent<RectTransform>().sizeDelta.y>(target_cube.transform.position.x-cubefabs.transform.position.x))
        {
            isDown =true;
            // Walk distance is the stick length plus the player's offset to the stick base, which
            // sits 100 right of the current platform.
            disx=cur_stick.GetComponent<RectTransform>().sizeDelta.y+(cubefabs.transform.position.x+100-transform.position.x);
       
            // Moves the scene left instead of the player, at 300 units per second; a disx of 600
            // takes 2 seconds.
            sceneObj.DOMoveX(sceneObj.position.x-disx,disx/300);
        }else
        {

            transform.DOMoveX(transform.position.x+disx,disx/300);
           
        }
       
        Debug.Log(disx/300+"====");
        StartCoroutine(GameTempData.DelayFuc(PlayerDown,disx/300));

        StartCoroutine(GameTempData.DelayFuc(()=>
        {
            // Fires 0.3 seconds before the walk ends.
            anis.Play("idel");
        },disx/300-0.3f));
    }

    //角色动画
    private void PlayerDown()
    {
        //掉到深渊
        if(isDown)
        {
            life=0;
            GameTempData.changeTimeorLife(life);
            transform.gameObject.AddComponent<Rigidbody2D>().gravityScale=30;
            GameTempData.playerSoundNum = 10;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            GameTempData.isplaying = false;
            StartCoroutine(GameTempData.DelayFuc(()=>{
              
            EventCtrl.Instance.DispatchEvent(EventType.GameOver);
        },1));
            return;
        }
   
       
       
        // Shifts the scene and player left by the walked distance, at 400 units per second.
        sceneObj.DOMoveX(sceneObj.position.x-disx,disx/400);
        transform.DOMoveX(transform.position.x-disx,disx/400);
        // The reached platform becomes the reference for the next round.
        cubefabs = target_cube;
        StartCoroutine(GameTempData.DelayFuc(NextStickDown,disx/400));
    }

    //棍子掉落
    private void StickDown()
    {
        GameTempData.playSound(10);
        
        life=0;
       GameTempData.changeTimeorLife(life);
       cur_stick.gameObject.AddComponent<Rigidbody2D>().gravityScale=30;
       Debug.Log("游戏失败");
       GameTempData.isplaying = false;
       StartCoroutine(GameTempData.DelayFuc(()=>{
       
       EventCtrl.Instance.DispatchEvent(EventType.GameOver);
       },1));

       
       
    }

    //下一轮
    private void NextStickDown()
    {
       
        GameTempData.playSound(18);
        // Scores one point per gap crossed, then spawns the next round.
        GameTempData.changeScore(1);
        Createstick_Cube();
        print("下一轮··");
    }

    
}
