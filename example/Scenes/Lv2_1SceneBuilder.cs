using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lv2_1 scene: the HUD, the house with its animator, the people going in (In) and out (Out),
/// each a group with a Text and one figure that lv2_1ctr clones, and the hidden answer panel with
/// the tens and units digits, their buttons (Lv2_1Click 0 to 3) and OK (4).
/// </summary>
public class Lv2_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
        Hud();
        GameObject root = Make("Lv2_1");
        lv2_1ctr level = Add<lv2_1ctr>(root);
        level.ani = Add<Animator>(Make("House", root));
        level.peoples = new Transform[2];
        string[] groups = { "In", "Out" };
        for (int i = 0; i < 2; i++)
        {
            level.peoples[i] = Label(groups[i], root).transform;
            Picture("Person", level.peoples[i].gameObject);
        }

        GameObject panel = Make("CmpPanel", root, false);
        level.cmpPanel = panel.transform;
        level.numbertext = new[] { Label("Tens", panel, "0"), Label("Units", panel, "0") };
        string[] buttons = { "TensUp", "TensDown", "UnitsUp", "UnitsDown", "OK" };
        for (int i = 0; i < buttons.Length; i++)
            ButtonTo(buttons[i], panel, level, "Lv2_1Click", i);
    }
}
