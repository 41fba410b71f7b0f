using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds one scene's objects in code, as a loaded scene would hold them. Roots stay inactive while
/// the build sets every field, then wake together, so Awake sees what the scene wired.
/// </summary>
public abstract class SceneBuilder
{
    private readonly List<GameObject> roots = new List<GameObject>();
    private GameObject prefabs;

    /// <summary>The scene's pointer-down and pointer-up handlers, where it has them.</summary>
    public Action onPress, onRelease;

    protected abstract void Build();

    public void Load()
    {
        Build();
        roots.ForEach(r => r.SetActive(true));
    }

    /// <summary>An object under parent, or a new root when parent is null.</summary>
    protected GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
        }
        return go;
    }

    /// <summary>An object kept out of the scene, as a prefab asset is, for the scripts to copy.</summary>
    protected GameObject Prefab(string name)
    {
        if (prefabs == null)
        {
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
        }
        return Make(name, prefabs);
    }

    protected static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    protected Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(Make(name, parent));
        label.text = text;
        return label;
    }

    protected Image Picture(string name, GameObject parent, Sprite sprite = null)
    {
        Image image = Add<Image>(Make(name, parent));
        image.sprite = sprite;
        return image;
    }

    /// <summary>Wires a button on go to a public method of target, with an optional argument.</summary>
    protected static GameObject Wire(GameObject go, Object target, string method, object argument = null)
    {
        (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddPersistentListener(target, method, argument);
        return go;
    }

    protected GameObject ButtonTo(string name, GameObject parent, Object target, string method, object argument = null)
        => Wire(Make(name, parent), target, method, argument);

    protected static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();

    protected static TextAsset Data(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
}
