using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lv1_1 scene: the HUD and the odd-shade grid, lv1_1ctr on Grid with one tile that it clones;
/// each tile's button passes the tile itself to ImgClick.
/// </summary>
public class Lv1_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject grid = Make("Grid");
        lv1_1ctr level = Add<lv1_1ctr>(grid);
        level.imgcs = Add<GridLayoutGroup>(grid);
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 450);
        level.colors = new[] { new Color(0.9f, 0.5f, 0.5f), new Color(0.5f, 0.8f, 0.5f), new Color(0.5f, 0.6f, 0.9f), new Color(0.9f, 0.8f, 0.4f) };
        Image tile = Picture("Tile", grid);
        Wire(tile.gameObject, level, "ImgClick", tile.transform);
    }
}
