using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lv2_3 scene: the grid holds one cell (child 0 the icon, child 1 the cover) that the script
/// clones to 4x4; ImgSP0 is the monster, ImgSP1 the exit; the player waits hidden; the direction
/// pad Up, Down, Left, Right calls playerMove 0 to 3.
/// </summary>
public class Lv2_3SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject root = Make("Lv2_3");
        GameObject grid = Make("Grid", root);
        lv2_3ctr ctr = Add<lv2_3ctr>(grid);
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
        Add<GridLayoutGroup>(grid).cellSize = new Vector2(100, 100);
        GameObject cell = Make("Cell", grid);
        Picture("Icon", cell);
        Add<Animator>(Make("Cover", cell));
        ctr.ImgSPs = Sprites("ImgSP", 2);

        ctr.player = Make("Player", root, false).transform;
        ctr.moveps = Make("Moveps", root).transform;
        string[] pad = { "Up", "Down", "Left", "Right" };
        for (int i = 0; i < pad.Length; i++)
            ButtonTo(pad[i], ctr.moveps.gameObject, ctr, "playerMove", i);
    }
}
