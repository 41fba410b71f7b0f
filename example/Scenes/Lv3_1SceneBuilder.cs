using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lv3_1 scene: the upper hand rests at the origin and holds the stick as its child, so the
/// stick's height is the one the script checks; the player's hand waits in the middle of the grab
/// window below. handsp0 is an open hand, handsp1 a closed one.
/// </summary>
public class Lv3_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject root = Make("Lv3_1");
        lv3_1ctr ctr = Add<lv3_1ctr>(root);
        ctr.handsp = Sprites("handsp", 2);
        ctr.upHandsp = Picture("UpHand", root);
        ctr.upHand = ctr.upHandsp.transform;
        ctr.gunzhi = Make("Stick", ctr.upHand.gameObject, false).transform;
        ctr.playerHandsp = Picture("PlayerHand", root);
        ctr.playerHandsp.transform.localPosition = new Vector3(0, -190, 0);
    }
}
