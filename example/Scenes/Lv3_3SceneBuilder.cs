using UnityEngine;

/// <summary>
/// The lv3_3 scene: the plane at the centre, dragged with the mouse, and the bullets holder whose
/// one hidden bullet the script reuses and clones.
/// </summary>
public class Lv3_3SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject root = Make("Lv3_3");
        GameObject plane = Make("Plane", root);
        lv3_3ctr ctr = Add<lv3_3ctr>(plane);
        ctr.anis = Add<Animator>(plane);
        ctr.bgm = Add<AudioSource>(plane);
        ctr.bgm.clip = new AudioClip("bgm");
        Add<CircleCollider2D>(plane).radius = 40;
        ctr.bullets = Make("Bullets", root).transform;
        Add<CircleCollider2D>(Make("Bullet", ctr.bullets.gameObject, false)).radius = 10;
    }
}
