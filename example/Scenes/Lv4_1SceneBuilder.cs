using UnityEngine;

/// <summary>
/// The lv4_1 scene: the platform ps1 (200 wide, its top at y -531 where sticks stand) under the
/// scene object that scrolls, the player standing on it, and the stick prefab that starts with
/// no length. The HUD starts at the one life the level has.
/// </summary>
public class Lv4_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud().texts[1].text = "1";
        GameObject root = Make("Lv4_1");
        GameObject scene = Make("Scene", root);
        GameObject platform = Make("ps1", scene);
        platform.transform.position = new Vector3(-350, -781, 0);
        platform.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 500);

        GameObject player = Make("Player", root);
        player.transform.position = new Vector3(-350, -481, 0);
        lv4_1ctr ctr = Add<lv4_1ctr>(player);
        ctr.anis = Add<Animator>(player);
        ctr.sceneObj = scene.transform;
        ctr.stickfabs = Prefab("Stick").transform;
        ctr.stickfabs.GetComponent<RectTransform>().sizeDelta = new Vector2(10, 0);
    }
}
