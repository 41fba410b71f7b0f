/*
 * Runs a memory round on a 6x6 grid of image cells: a few cells in the inner 4x4 block show a
 * diamond, masks then cover every cell, and inner rows or columns are shifted one cell with
 * wrap-around several times. Each shift is a timed chain MoveImg, ImgMove, EndOut, and MoveImg2,
 * ImgMove2, EndOut2 sometimes run a second shift alongside it. Cells are tweened, then the grid's
 * children are reordered so the layout shows the new order. Cell names carry state ("diamond",
 * "diamonddown" or an index), and residue_degree counts diamonds still inside, which CheckImg lets
 * the player click.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class lv1_3ctr : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the plain cell sprite and index 1 the diamond sprite.
    /// </summary>
    public Sprite[] icons;
    /// <summary>
    /// Overlay images used during shifts: 0 and 1 show the main line's entering and leaving cells,
    /// 2 and 3 those of the second line.
    /// </summary>
    public Image[] moveImgs;
    /// <summary>
    /// Child indices of the inner 4x4 block (rows and columns 1 to 4), filled once by CreateImg and
    /// shuffled each round to pick the diamond cells.
    /// </summary>
    List<int> imglist = new List<int>();
    /// <summary>
    /// Disabled while cells are tweened so the layout does not overwrite their positions, and
    /// turned back on in EndOut once the siblings are reordered.
    /// </summary>
    public GridLayoutGroup Glg;
    /// <summary>
    /// True only from the end of a round's shifts until the last diamond is found or the game ends.
    /// </summary>
    bool canclick;
    /// <summary>
    /// Diamonds in the inner block still to be found; a shift adds or removes one as a diamond
    /// crosses between the inner block and the outer ring, and each correct click removes one.
    /// </summary>
    int residue_degree = 0;
    /// <summary>
    /// Set when a diamond leaves the inner block, or when none remain after the shifts; the next
    /// MoveImg then makes its entering outer cell a diamond so one comes back in.
    /// </summary>
    bool lastdiamond = false;
    /// <summary>
    /// Rounds won so far; raises the diamond count and the chance of a second shift.
    /// </summary>
    int levelpass;
    void Start()
    {
        GameTempData.texts[1].text = "1";
        CreateImg();
    }
    /// <summary>
    /// Only newly cloned cells are checked, so the 16 inner indices 7-10, 13-16, 19-22 and 25-28 (7
    /// to 28, excluding columns 0 and 5 where imgCount % 6 is 0 or 5) are found only if the grid
    /// starts with at most 7 children.
    /// </summary>
    void CreateImg()
    {
        int imgCount = transform.childCount;
        //生成所有图标
        while (transform.childCount < 36)
        {
            Transform img = Instantiate(transform.GetChild(0), Vector3.zero, Quaternion.identity, transform);
            img.name = imgCount + "";
            if (imgCount > 6 && imgCount < 29 && (imgCount % 6 != 0) && (imgCount % 6 != 5))
            {
                imglist.Add(imgCount);
            }
            imgCount++;
        }
        // The first round uses a single diamond.
        RandChangeImg(1);
    }
    /// <summary>
    /// Starts a round with csIndex diamonds: every cell is reset to plain and renamed to its
    /// current index, which also clears any "diamonddown", then the first csIndex shuffled inner
    /// indices become diamonds and stay visible for 2 seconds before ShowMask covers them.
    /// </summary>
    void RandChangeImg(int csIndex)
    {
        canclick = false;
        //全部类型重置为普通
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).name = i + "";
            transform.GetChild(i).GetComponent<Image>().sprite = icons[0];
        }
        residue_degree = csIndex;
        //随机类型更改
        GameTempData.Shuffle(imglist);
        for (int i = 0; i < imglist.Count; i++)
        {
            if (i < csIndex)
            {
                transform.GetChild(imglist[i]).GetComponent<Image>().sprite = icons[1];
                transform.GetChild(imglist[i]).name = "diamond";
            }
        }
        StartCoroutine(GameTempData.DelayFuc(ShowMask, 2f));
    }
    /// <summary>
    /// Adds one to moveTime each round and copies it into the countdown moveTime2, so round 1
    /// (moveTime starting at 1) runs 2 shifts and round 2 runs 3. Each cell's first child is its
    /// mask, scaled up to cover it.
    /// </summary>
    void ShowMask()
    {
        moveTime++;
        moveTime2 = moveTime;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetChild(0).transform.DOScaleY(1, 0.15f);
        }
        StartCoroutine(GameTempData.DelayFuc(MoveImg, 0.5f));
    }
    /// <summary>
    /// 0 shifts a column down, 1 a column up, 2 a row right, 3 a row left.
    /// </summary>
    int movetype = 1;
    int movetype_2 = 1;
    /// <summary>
    /// Shifts per round; CheckImg caps it at 8 before ShowMask adds one, so a round runs at most 9
    /// shifts.
    /// </summary>
    int moveTime = 1;
    int moveTime2 = 1;
    /// <summary>
    /// 0 to 3, selecting inner row or column randindexhv + 1.
    /// </summary>
    int randindexhv;
    //行首或列首取出6个
    void MoveImg()
    {
        moveTime2--;
        Glg.enabled = false;
        movetype = Random.Range(0, 100) % 4;
        randindexhv = Random.Range(0, 100) % 4;
        // The roll is 0 to 9, so the second shift runs when it exceeds 7 - levelpass: 20% of the
        // time at levelpass 0 (rolls 8 and 9) and every time from levelpass 8. MoveImg2 reads
        // movetype and randindexhv, so both must be picked first.
        if ((Random.Range(0, 10) + 3 + levelpass) > 10)
        {
            MoveImg2();
        }
        print(movetype);
        sindex = 0;
        eindex = 0;
        teindex = 0;
        switch (movetype)
        {
            // Column randindexhv + 1 moving down; with randindexhv 1, sindex is 2 (top), eindex 32
            // (bottom) and teindex 26 (row 4).
            case 0:
                sindex = randindexhv + 1;
                eindex = randindexhv + 31;
                teindex = eindex - 6;
                break;
            case 1:
                sindex = randindexhv + 31;
                eindex = randindexhv + 1;
                teindex = eindex + 6;
                break;
            // Row randindexhv + 1 moving right; with randindexhv 1, sindex is 12 (column 0),
            // eindex 17 (column 5) and teindex 16.
            case 2:
                sindex = ((randindexhv + 1) * 6);
                eindex = ((randindexhv + 1) * 6) + 5;
                teindex = eindex - 1;
                break;
            case 3:
                sindex = ((randindexhv + 1) * 6) + 5;
                eindex = ((randindexhv + 1) * 6);
                teindex = eindex + 1;
                break;
        }
        // A diamond on the outer cell sindex will enter the inner block, so it is counted; with
        // lastdiamond set that cell is first turned into a diamond, bringing back the one that
        // last left.
        if (lastdiamond || transform.GetChild(sindex).name == "diamond")
        {
            if (transform.GetChild(sindex).name != "diamond")
            {
                transform.GetChild(sindex).GetComponent<Image>().sprite = icons[1];
                transform.GetChild(sindex).name = "diamond";
            }
            lastdiamond = false;
            residue_degree++;
        }
        // moveImgs[0] copies the entering cell and starts one 97-unit step outside it, on the side
        // the line comes from, then slides onto it.
        moveImgs[0].sprite = transform.GetChild(sindex).GetComponent<Image>().sprite;
        moveImgs[0].color = transform.GetChild(sindex).GetComponent<Image>().color;
        moveImgs[0].transform.position = transform.GetChild(sindex).transform.position;

        // moveImgs[1] copies teindex in place; ImgMove and EndOut carry it on past the exit.
        moveImgs[1].sprite = transform.GetChild(teindex).GetComponent<Image>().sprite;
        moveImgs[1].color = transform.GetChild(teindex).GetComponent<Image>().color;
        moveImgs[1].transform.position = transform.GetChild(teindex).transform.position;
        switch (movetype)
        {
            case 0:
                moveImgs[0].transform.position += new Vector3(0, 97, 0);
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                break;
            case 1:
                moveImgs[0].transform.position += new Vector3(0, -97, 0);
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                break;
            case 2:
                moveImgs[0].transform.position += new Vector3(-97, 0, 0);
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                break;
            case 3:
                moveImgs[0].transform.position += new Vector3(97, 0, 0);
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                break;
        }
        StartCoroutine(GameTempData.DelayFuc(ImgMove, 0.6f));
    }
    /// <summary>
    /// Moves all six cells of the line one step. After this shift teindex sits on the outer ring,
    /// so a diamond there is uncounted and lastdiamond asks the next MoveImg to bring one back.
    /// </summary>
    void ImgMove()
    {
        if (transform.GetChild(teindex).name == "diamond")
        {
            lastdiamond = true;
            residue_degree--;
        }
        switch (movetype)
        {
            case 0:
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                break;
            case 1:
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                break;
            case 2:
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                break;
            case 3:
                moveImgs[0].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                break;
        }

        // Walks the line from sindex: by 6 through the children for columns (upward for type 1,
        // starting at the bottom) and by 1 for rows.
        for (int j = 0; j < 6; j++)
        {
            switch (movetype)
            {
                case 0:
                    transform.GetChild(j * 6 + sindex).transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                    break;
                case 1:
                    transform.GetChild(sindex - j * 6).transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                    break;
                case 2:
                    transform.GetChild(sindex + j).transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                    break;
                case 3:
                    transform.GetChild(sindex - j).transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                    break;
            }
        }
        StartCoroutine(GameTempData.DelayFuc(EndOut, 0.5f));
    }

    /// <summary>
    /// Optional second shift on the same axis in the opposite direction: movetype 0 and 1 swap, as
    /// do 2 and 3; for example 2 gives (3 % 2) + 2 = 3.
    /// </summary>
    void MoveImg2()
    {
        movetype_2 = movetype;
        Glg.enabled = false;
        if (movetype < 2)
        {
            movetype_2++;
            movetype_2 %= 2;
        }
        else
        {
            movetype_2++;
            movetype_2 = movetype_2 % 2 + 2;
        }
        sindex_2 = 0;
        eindex_2 = 0;
        teindex_2 = 0;
        // Random.Range(1, 100) % 3 is 0 to 2, so the offset is 1 to 3 modulo 4 and the second line
        // never equals the main one; with randindexhv 3 and remainder 1 it is (3 + 1 + 1) % 4 = 1.
        int randindexhv_2 = (randindexhv + 1 + Random.Range(1, 100) % 3) % 4;
        switch (movetype_2)
        {
            case 0:
                sindex_2 = randindexhv_2 + 1;
                eindex_2 = randindexhv_2 + 31;
                teindex_2 = eindex_2 - 6;
                break;
            case 1:
                sindex_2 = randindexhv_2 + 31;
                eindex_2 = randindexhv_2 + 1;
                teindex_2 = eindex_2 + 6;
                break;
            case 2:
                sindex_2 = ((randindexhv_2 + 1) * 6);
                eindex_2 = ((randindexhv_2 + 1) * 6) + 5;
                teindex_2 = eindex_2 - 1;
                break;
            case 3:
                sindex_2 = ((randindexhv_2 + 1) * 6) + 5;
                eindex_2 = ((randindexhv_2 + 1) * 6);
                teindex_2 = eindex_2 + 1;
                break;
        }
        // Counts a diamond entering from the outer cell and clears lastdiamond, so the check in
        // MoveImg, which runs after this call returns, will not also force a diamond in.
        if (transform.GetChild(sindex_2).name == "diamond")
        {
            lastdiamond = false;
            residue_degree++;
        }
        moveImgs[2].sprite = transform.GetChild(sindex_2).GetComponent<Image>().sprite;
        moveImgs[2].color = transform.GetChild(sindex_2).GetComponent<Image>().color;
        moveImgs[2].transform.position = transform.GetChild(sindex_2).transform.position;

        moveImgs[3].sprite = transform.GetChild(teindex_2).GetComponent<Image>().sprite;
        moveImgs[3].color = transform.GetChild(teindex_2).GetComponent<Image>().color;
        moveImgs[3].transform.position = transform.GetChild(teindex_2).transform.position;
        switch (movetype_2)
        {
            case 0:
                moveImgs[2].transform.position += new Vector3(0, 97, 0);
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                break;
            case 1:
                moveImgs[2].transform.position += new Vector3(0, -97, 0);
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                break;
            case 2:
                moveImgs[2].transform.position += new Vector3(-97, 0, 0);
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                break;
            case 3:
                moveImgs[2].transform.position += new Vector3(97, 0, 0);
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                break;
        }
        StartCoroutine(GameTempData.DelayFuc(ImgMove2, 0.5f));
    }
    /// <summary>
    /// Like ImgMove for the second line, except that a diamond leaving here only lowers
    /// residue_degree and does not set lastdiamond.
    /// </summary>
    void ImgMove2()
    {
        if (transform.GetChild(teindex_2).name == "diamond")
        {
            residue_degree--;
        }
        switch (movetype_2)
        {
            case 0:
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                break;
            case 1:
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                break;
            case 2:
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                break;
            case 3:
                moveImgs[2].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                break;
        }

        for (int j = 0; j < 6; j++)
        {
            switch (movetype_2)
            {
                case 0:
                    transform.GetChild(j * 6 + sindex_2).transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                    break;
                case 1:
                    transform.GetChild(sindex_2 - j * 6).transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                    break;
                case 2:
                    transform.GetChild(sindex_2 + j).transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                    break;
                case 3:
                    transform.GetChild(sindex_2 - j).transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                    break;
            }
        }
        StartCoroutine(GameTempData.DelayFuc(EndOut2, 0.5f));
    }

    int sindex;
    int eindex;
    int teindex;
    /// <summary>
    /// Makes the shift permanent by reordering siblings and re-enables the layout so cells snap to
    /// the new order, then starts the next shift, opens clicking, or, with no diamond inside, runs
    /// an extra shift with lastdiamond set.
    /// </summary>
    void EndOut()
    {
        switch (movetype)
        {
            case 0:
                // Rotates column c = sindex down: moving c+30 to c pushes c..c+29 up one index,
                // and each step from the bottom moves the displaced c+6j+1 to c+6j+6, shifting the
                // cells between back. With c = 2: 32 to 2, then 27 to 32, 21 to 26, 15 to 20, 9 to
                // 14, 3 to 8.
                transform.GetChild(eindex).SetSiblingIndex(sindex);
                for (int j = 4; j >= 0; j--)
                {
                    transform.GetChild(sindex + j * 6 + 1).SetSiblingIndex(sindex + j * 6 + 6);
                }
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                break;
            case 1:
                // Rotates column c = eindex up: moving c to c+30 pulls c+1..c+30 down one, and the
                // loop from row 5 up moves c+6j-1 to c+6j-6, leaving the old c+6 at c and the old
                // c at c+30.
                transform.GetChild(eindex).SetSiblingIndex(sindex);
                for (int j = 5; j > 0; j--)
                {
                    transform.GetChild(eindex + j * 6 - 1).SetSiblingIndex(eindex + j * 6 - 6);
                }
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                break;
            case 2:
                // Rows are contiguous children, so moving the exit cell to the entering end
                // rotates the row in one call.
                transform.GetChild(eindex).SetSiblingIndex(sindex);
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                break;
            case 3:
                transform.GetChild(eindex).SetSiblingIndex(sindex);
                moveImgs[1].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                break;
        }
        // EndOut2 never turns the layout back on; this is the only place it is re-enabled.
        Glg.enabled = true;
        // MoveImg already decremented moveTime2, so it stays above 0 only while shifts remain.
        if (moveTime2 > 0)
        {
            Debug.Log("=====");
            StartCoroutine(GameTempData.DelayFuc(MoveImg, 0.6f));
            return;
        }
        // With no diamond left inside, the extra shift forces one in through lastdiamond, and this
        // repeats until at least one is inside.
        if (residue_degree > 0)
        {
            canclick = true;
            GameTempData.playerSoundNum = 11;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
        }
        else
        {
            lastdiamond = true;
            StartCoroutine(GameTempData.DelayFuc(MoveImg, 0.6f));
        }
    }
    int sindex_2;
    int eindex_2;
    int teindex_2;
    /// <summary>
    /// Applies the second line's reorder as EndOut does, but neither touches the layout nor
    /// schedules further shifts.
    /// </summary>
    void EndOut2()
    {
        switch (movetype_2)
        {
            case 0:
                transform.GetChild(eindex_2).SetSiblingIndex(sindex_2);
                for (int j = 4; j >= 0; j--)
                {
                    transform.GetChild(sindex_2 + j * 6 + 1).SetSiblingIndex(sindex_2 + j * 6 + 6);
                }
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(0, -97, 0), 0.5f);
                break;
            case 1:
                transform.GetChild(eindex_2).SetSiblingIndex(sindex_2);
                for (int j = 5; j > 0; j--)
                {
                    transform.GetChild(eindex_2 + j * 6 - 1).SetSiblingIndex(eindex_2 + j * 6 - 6);
                }
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(0, 97, 0), 0.5f);
                break;
            case 2:
                transform.GetChild(eindex_2).SetSiblingIndex(sindex_2);
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(97, 0, 0), 0.5f);
                break;
            case 3:
                transform.GetChild(eindex_2).SetSiblingIndex(sindex_2);
                moveImgs[3].transform.DOBlendableMoveBy(new Vector3(-97, 0, 0), 0.5f);
                break;
        }
    }
    /// <summary>
    /// A found diamond is renamed "diamonddown", so clicking it again matches neither branch and is
    /// ignored; any other cell ends the game. Finding the last one hides all masks, raises
    /// levelpass and after 1.1 seconds starts a round with 2 + levelpass / 4 diamonds, at most 6;
    /// levelpass 9 gives 4.
    /// </summary>
    public void CheckImg(Transform target)
    {
        if (!GameTempData.isplaying || !canclick)
            return;
        if (target.name == "diamond")
        {
            target.name = "diamonddown";
            GameTempData.changeScore(1);
            residue_degree--;
            GameTempData.playerSoundNum = 4;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            if (residue_degree <= 0)
            {
                lastdiamond = false;
                canclick = false;
                levelpass++;
                print("win");
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).GetChild(0).transform.DOScaleY(0, 0.3f);
                }
                int dim = 2;
                dim += (levelpass / 4);
                if (dim > 6)
                    dim = 6;
                // Capped before ShowMask adds one, so rounds run at most 9 shifts.
                if (moveTime > 8)
                    moveTime = 8;
                StartCoroutine(GameTempData.DelayFuc(() =>
                {
                    RandChangeImg(dim);
                }, 1.1f));
            }
            else
            {
                // Only the clicked cell's mask is lowered, revealing it.
                target.GetChild(0).transform.DOScaleY(0, 0.3f);
            }
        }
        else if (target.name != "diamonddown")
        {
            GameTempData.changeTimeorLife(0, true);
            GameTempData.playerSoundNum = 10;
            EventCtrl.Instance.DispatchEvent(EventType.PlaySound);
            TGameOver();
        }
    }
    /// <summary>
    /// Hides all masks, stops input through GameTempData.isplaying and dispatches GameOver after 1
    /// second.
    /// </summary>
    private void TGameOver()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetChild(0).transform.DOScaleY(0, 0.3f);
        }
        GameTempData.isplaying = false;
        StartCoroutine(GameTempData.DelayFuc(() =>
        {
            EventCtrl.Instance.DispatchEvent(EventType.GameOver);
        }, 1.0f));
    }
}
