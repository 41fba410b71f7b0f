using UnityEngine;

/// <summary>
/// The lv1_2 scene: the HUD and lv1_2ctr's two grids, Grid0 and Grid1, each holding the template
/// tile "0" that it clones; cube0 is a plain tile, cube1 a dark one. Every tile's button runs
/// Lv1_2Click, which reads the selected tile.
/// </summary>
public class Lv1_2SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject root = Make("Lv1_2");
        lv1_2ctr level = Add<lv1_2ctr>(root);
        Sprite[] cubes = Sprites("cube", 2);
        level.Tcube = cubes[0];
        level.Tcubey = cubes[1];
        level.imgs = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            level.imgs[i] = Make("Grid" + i, root).transform;
            Wire(Picture("0", level.imgs[i].gameObject, cubes[0]).gameObject, level, "Lv1_2Click");
        }
    }
}
