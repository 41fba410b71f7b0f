/*
 * Runs a counting game: over several timed waves, groups of figures walk into and out of a house,
 * and the player then enters on a two-digit panel how many are inside. PeopleMoveStart picks each
 * wave's arrivals and departures, PeopleMove keeps realPeople in step, and ChangePeople shows and
 * tweens the right number of figures. Lv2_1Click edits the guess digit by digit; a correct guess
 * scores and starts a round with one more wave, a wrong one ends the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class lv2_1ctr : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the arriving group and index 1 the departing group, each a container of figure
    /// children.
    /// </summary>
    public Transform[] peoples;
    public Transform cmpPanel;
    public Animator ani;
    private int realPeople;//实际人数
    /// <summary>
    /// Round level; a round runs NowcmpTime + 1 waves, and the level picks the random ranges.
    /// </summary>
    int NowcmpTime = 5;//当前td
    /// <summary>
    /// Waves left in the round, counted down by PeopleMoveStart until it goes below 0.
    /// </summary>
    int scmpTime = 5;
    /// <summary>
    /// The player's guess, 0 to 99.
    /// </summary>
    int playercmpNum;
    public Text[] numbertext;
    void Start()
    {
        realPeople = 0;
        scmpTime = NowcmpTime = 1;
        PeopleMoveStart();
        ani.Play("HouseMove");
        GameTempData.texts[1].text = "1";
    }
    void PeopleMoveStart()
    {
        GameTempData.playerSoundNum = 8;
        EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
        int td = Random.Range(1, 3);
        int df = Random.Range(1, 3);
        // Random.Range on ints excludes its upper bound, so level 3 gives 2 or 3 arrivals and df
        // -4 to -1. Level 1 and levels above 8 use the default; at level 2, df keeps its opening
        // positive value, so nobody leaves.
        switch (NowcmpTime)
        {
            case 2:
                td = Random.Range(1, 3);
                break;
            case 3:
                td = Random.Range(2, 4);
                df = Random.Range(-2 * 2, 0);
                break;
            case 4:
                td = Random.Range(2, 6);
                df = Random.Range(-2 * 2 - 1, -1);
                break;
            case 5:
            case 6:
                td = Random.Range(1, 8);
                df = Random.Range(-2 * 3, -1);
                break;
            case 7:
            case 8:
                td = Random.Range(1, 8);
                df = Random.Range(-2 * 3 - 1, -1);
                break;
            default:
                td = Random.Range(1, 8);
                df = Random.Range(-2 * 4, -1);
                break;
        }

        // Nobody leaves on a round's first wave, while scmpTime still equals NowcmpTime;
        // departures are clamped to realPeople, so df -5 with 3 inside becomes -3.
        if (df < 0 && scmpTime != NowcmpTime)
        {
            if (realPeople + df < 0)
            {
                df = -realPeople;
            }
            PeopleMove(df);
        }
        if (td > 0)
        {
            PeopleMove(td);
        }
        // At level 1, scmpTime goes from 1 to 0 (next wave in 4 s), then from 0 to -1, so after
        // two waves the panel opens 3.1 s later.
        scmpTime--;
        if (scmpTime < 0)
        {
            Invoke("ShowPanel", 3.1f);
        }
        else
        {
            Invoke("PeopleMoveStart", 4f);
        }
    }
    void ShowPanel()
    {
        playercmpNum = 0;
        numbertext[0].text = "0";
        numbertext[1].text = "0";
        cmpPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Positive counts walk in with the arriving group and negative ones walk out with the
    /// departing group; a count that would make realPeople negative becomes 0 and moves nobody.
    /// </summary>
    void PeopleMove(int _changeNum)
    {
        if (_changeNum > 0)
        {
            ChangePeople(_changeNum, peoples[0], 1);
            realPeople += _changeNum;
        }
        else if (realPeople + _changeNum >= 0)
        {
            ChangePeople(_changeNum * -1, peoples[1], 2);
            realPeople += _changeNum;
        }
        else
        {
            _changeNum = 0;
        }
        Debug.Log("变化人数：" + _changeNum + "实际人数：" + realPeople + "td：" + NowcmpTime);
    }
    /// <summary>
    /// Shows exactly _num figures by activating the first _num children, hiding the rest, and
    /// cloning child 0 when there are too few. The group is then tweened over 3 seconds, type 1
    /// from x -403 to -10 and otherwise from -10 to 370, and a group of 5 or more also gets a
    /// padded count label.
    /// </summary>
    void ChangePeople(int _num, Transform _people, int type)
    {
        if (_num < _people.childCount)
        {
            for (int i = 0; i < _num; i++)
            {
                _people.GetChild(i).gameObject.SetActive(true);
            }
            for (int j = _num; j < _people.childCount; j++)
            {
                _people.GetChild(j).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < _people.childCount; i++)
            {
                _people.GetChild(i).gameObject.SetActive(true);
            }
            for (int j = _people.childCount; j < _num; j++)
            {
                Instantiate(_people.GetChild(0), Vector3.zero, Quaternion.identity, _people);
            }
        }

        if (type == 1)
        {
            _people.localPosition = new Vector3(-403, -107, 0);
            _people.DOLocalMoveX(-10, 3).SetEase(Ease.Linear);
        }
        else
        {
            _people.localPosition = new Vector3(-10, -107, 0);
            _people.DOLocalMoveX(370, 3).SetEase(Ease.Linear);
        }
        if (_num >= 5)
        {
            _people.transform.GetComponent<Text>().text = "             " + _num;
        }
        else
        {
            _people.transform.GetComponent<Text>().text = "";
        }
    }

    /// <summary>
    /// Types 0 to 3 step the tens or units digit: units carry into or borrow from tens (19 + 1 =
    /// 20, 20 - 1 = 19), 00 minus one unit becomes 09, and tens wrap from 9 to 0 through c %= 10.
    /// Type 4 submits the guess.
    /// </summary>
    public void Lv2_1Click(int type)
    {
        if (!GameTempData.isplaying)
            return;
        GameTempData.playerSoundNum = 14;
        EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
        int c = playercmpNum / 10;
        int g = playercmpNum % 10;
        switch (type)
        {
            case 0:
                c++;
                break;
            case 1:
                c--;
                if (c < 0) c = 9;
                break;
            case 2:
                g++;
                if (g > 9)
                {
                    g = 0;
                    c++;
                }
                break;
            case 3:
                g--;
                if (g < 0)
                {
                    g = 9;
                    if (c > 0)
                        c--;
                }
                break;
            case 4:
                if (playercmpNum == realPeople)
                {
                    playercmpNum = 0;
                    realPeople = 0;
                    GameTempData.playerSoundNum = 4;
                    EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
                    cmpPanel.gameObject.SetActive(false);
                    // Raises the level by one and starts the new round's waves at once.
                    scmpTime = NowcmpTime += 1;
                    PeopleMoveStart();
                    Debug.Log(true);
                    ani.Play("HouseMove");
                    GameTempData.changeScore(3);
                }
                else
                {
                    GameTempData.changeTimeorLife(0, true);
                    GameTempData.playerSoundNum = 10;
                    EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
                    TGameOver();
                    Debug.Log(false);
                }
                break;
        }
        c %= 10;
        playercmpNum = c * 10 + g;
        numbertext[0].text = c + "";
        numbertext[1].text = g + "";
    }
    /// <summary>
    /// Stops input through GameTempData.isplaying and dispatches GameOver after 1 second.
    /// </summary>
    private void TGameOver()
    {
        print("over");
        GameTempData.isplaying = false;
        StartCoroutine(GameTempData.DelayFuc(() =>
        {
            EventCtrl.Instance.DispatchEvent(EventType.GameOver);
        }, 1.0f));
    }
}
