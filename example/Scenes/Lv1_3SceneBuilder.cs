using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lv1_3 scene: the HUD, the 6 x 6 board of 97-unit cells (the script's shift step) under a mask of
/// the inner 4 x 4, lv1_3ctr on Grid with one tile that it clones (its cover, child 0, open at scale
/// Y 0), and the four images that slide shifted tiles in and out.
/// Each tile's button passes the tile itself to CheckImg.
/// </summary>
public class Lv1_3SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject board = Make("Board");
        Add<RectMask2D>(board);
        board.GetComponent<RectTransform>().sizeDelta = new Vector2(4 * 97, 4 * 97);
        GameObject grid = Make("Grid", board);
        lv1_3ctr level = Add<lv1_3ctr>(grid);
        level.Glg = Add<GridLayoutGroup>(grid);
        level.Glg.cellSize = new Vector2(97, 97);
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(6 * 97, 6 * 97);
        level.icons = Sprites("icon", 2);
        Image tile = Picture("Tile", grid, level.icons[0]);
        Wire(tile.gameObject, level, "CheckImg", tile.transform);
        Picture("Cover", tile.gameObject).transform.localScale = new Vector3(1, 0, 1);

        GameObject movers = Make("Movers");
        level.moveImgs = new Image[4];
        for (int i = 0; i < 4; i++)
            level.moveImgs[i] = Picture("Move" + i, movers);
    }
}
