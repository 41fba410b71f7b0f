using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lie scene: lieCtr with three lights (tras[0..2], each with its animator), the held marker
/// (tras[3]) and the text; pressing and releasing LieBtn run mouseDown and mouseUp.
/// </summary>
public class LieSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
        GameObject root = Make("Lie");
        lieCtr lie = Add<lieCtr>(root);
        Sprite light = new Sprite("light");
        lie.tras = new Transform[4];
        lie.anis = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            Image image = Picture("Light" + (i + 1), root, light);
            lie.tras[i] = image.transform;
            lie.anis[i] = Add<Animator>(image.gameObject);
        }
        lie.tras[3] = Make("Held", root, false).transform;
        Add<Image>(lie.tras[3].gameObject).sprite = new Sprite("scan");
        lie.text = Label("Text", root);
        Picture("LieBtn", root, new Sprite("fingerprint"));
        onPress = lie.mouseDown;
        onRelease = lie.mouseUp;
    }
}
