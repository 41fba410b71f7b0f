using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lv2_2 scene: the HUD and the 7 x 7 memory grid, lv2_2ctr on Grid with one tile that it
/// clones: its number (child 0) and its cover (child 1, hidden). Each tile's button passes the tile
/// itself to lv2_2_ImgClick.
/// </summary>
public class Lv2_2SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject grid = Make("Grid");
        lv2_2ctr level = Add<lv2_2ctr>(grid);
        level.hidecolor = new Color(0.85f, 0.85f, 0.85f);
        Image tile = Picture("Tile", grid);
        Wire(tile.gameObject, level, "lv2_2_ImgClick", tile.gameObject);
        Label("Number", tile.gameObject);
        Add<Image>(Make("Cover", tile.gameObject, false));
    }
}
