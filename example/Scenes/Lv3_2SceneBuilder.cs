using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lv3_2 scene: two card prefabs (sps0 for the left pile, sps1 for the right), the holder the
/// script deals seven cards into, and the sort buttons Left and Right (AClick 0 and 1).
/// </summary>
public class Lv3_2SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject root = Make("Lv3_2");
        lv3_2ctr ctr = Add<lv3_2ctr>(root);
        ctr.sps = Sprites("sps", 2);
        ctr.crads = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            ctr.crads[i] = Prefab("Card" + i);
            Add<Image>(ctr.crads[i]).sprite = ctr.sps[i];
            Add<Animator>(ctr.crads[i]);
        }
        ctr.cradspos = Make("Cards", root).transform;
        ButtonTo("Left", root, ctr, "AClick", 0);
        ButtonTo("Right", root, ctr, "AClick", 1);
    }
}
