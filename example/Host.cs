/*
 * Drives the game from typed text. Load looks up a scene factory, unloads the engine, optionally
 * seeds Random and runs the new builder. Execute then parses one command line at a time and acts
 * on the scene's objects, advancing the engine a frame or a span of time. Find resolves names and
 * paths over every root's tree, preferring objects that Shown reports as active and unmasked, and
 * Show prints that same tree. The static quit and scene-change handlers reach whichever Host was
 * constructed last through the static active field, so a Host must exist before either event
 * fires.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the engine's scene loader and input: builds a scene and turns typed commands
/// into clicks, presses and waits. The command line and the tests both go through Execute.
/// </summary>
public class Host
{
    /// <summary>
    /// Each scene name maps to a factory rather than a builder, so every load gets a fresh builder.
    /// The keys also fill the error and usage messages.
    /// </summary>
    public static readonly Dictionary<string, Func<SceneBuilder>> Scenes = new Dictionary<string, Func<SceneBuilder>>
    {
        ["loading"] = () => new LoadingSceneBuilder(),
        ["radar"] = () => new RadarSceneBuilder(),
        ["turntable"] = () => new TurntableSceneBuilder(),
        ["eqtest"] = () => new EQTestSceneBuilder(),
        ["love"] = () => new LoveSceneBuilder(),
        ["lovers"] = () => new LoversSceneBuilder(),
        ["playboy"] = () => new PlayboySceneBuilder(),
        ["recombin"] = () => new RecombinSceneBuilder(),
        ["lie"] = () => new LieSceneBuilder(),
        ["lv1_1"] = () => new Lv1_1SceneBuilder(),
        ["lv1_2"] = () => new Lv1_2SceneBuilder(),
        ["lv1_3"] = () => new Lv1_3SceneBuilder(),
        ["lv2_1"] = () => new Lv2_1SceneBuilder(),
        ["lv2_2"] = () => new Lv2_2SceneBuilder(),
        ["lv2_3"] = () => new Lv2_3SceneBuilder(),
        ["lv3_1"] = () => new Lv3_1SceneBuilder(),
        ["lv3_2"] = () => new Lv3_2SceneBuilder(),
        ["lv3_3"] = () => new Lv3_3SceneBuilder(),
        ["lv4_1"] = () => new Lv4_1SceneBuilder(),
    };

    /// <summary>
    /// Help text printed after an unknown command; nothing parses it.
    /// </summary>
    private const string Commands = "click NAME, press [X Y], release, move X Y, type NAME TEXT, wait SECONDS, send NAME METHOD [ARG], show, load SCENE";
    /// <summary>
    /// The most recently constructed Host, which the static event handlers write to.
    /// </summary>
    private static Host active;
    private readonly TextWriter output;
    /// <summary>
    /// Execute reads onPress and onRelease from this, so press and release need a successful Load
    /// first.
    /// </summary>
    private SceneBuilder scene;

    /// <summary>
    /// Set by the Application.quitting handler; the program's read loop stops on it.
    /// </summary>
    public bool Quit { get; private set; }

    static Host()
    {
        // Registered once per process rather than once per Host, which is why the handlers go
        // through the static field.
        Application.quitting += () => active.Quit = true;
        SceneManager.activeSceneChanged += (previous, next) => active.output.WriteLine("scene " + next.buildIndex + " is active");
    }

    public Host(TextWriter output)
    {
        this.output = output;
        active = this;
    }

    /// <summary>Unloads the scene there is and builds the named one; SEED feeds Random.InitState.</summary>
    public bool Load(string name, int? seed = null)
    {
        // An unknown name leaves the current scene loaded and untouched.
        if (!Scenes.ContainsKey(name))
        {
            output.WriteLine("unknown scene " + name + "; scenes: " + string.Join(", ", Scenes.Keys));
            return false;
        }
        Engine.Unload();
        // The seed is set after unloading and just before the builder is created, so every draw
        // the build makes starts from it.
        if (seed.HasValue)
            UnityEngine.Random.InitState(seed.Value);
        scene = Scenes[name]();
        scene.Load();
        return true;
    }

    public void Execute(string line)
    {
        // Everything after the first # is dropped, so "wait 2 # pause" becomes "wait 2".
        line = line.Split('#')[0].Trim();
        if (line == "")
            return;
        // Splitting at the first space only lets names and typed text keep their spaces. args
        // splits the rest again for the numeric commands and drops repeated spaces, so "move 10
        // 20" gives ["10", "20"].
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                // Only active, unmasked objects can be clicked, matching what a pointer could hit.
                GameObject clicked = Find(rest, true);
                if (clicked == null)
                    return;
                // The object is selected before the click so that handlers reading the current
                // selection, such as the lv1_2 tiles' handler, see it.
                EventSystem.current.SetSelectedGameObject(clicked);
                Button button = clicked.GetComponent<Button>();
                if (button == null)
                    output.WriteLine(rest + " is not a button");
                else
                    button.onClick.Invoke();
                // The frame runs even when the object is not a button.
                Engine.Frame();
                break;
            case "press":
                // Exactly two numbers press at that point; any other count presses at the current
                // mouse position.
                Input.Press(args.Length == 2 ? new Vector3(Number(args[0]), Number(args[1])) : Input.mousePosition);
                // Scenes without pointer handlers leave these null, so only the frame advances.
                scene.onPress?.Invoke();
                Engine.Frame();
                break;
            case "release":
                Input.Release();
                scene.onRelease?.Invoke();
                Engine.Frame();
                break;
            case "move":
                // Needs two numbers; with fewer, indexing args throws.
                Input.Move(new Vector3(Number(args[0]), Number(args[1])));
                Engine.Frame();
                break;
            case "type":
                // The field name is the first word and the text is the rest, spaces kept. With no
                // text the field is emptied. The InputField may sit on the object or on a child,
                // and no frame runs afterwards.
                string[] parts = rest.Split(' ', 2);
                InputField field = Find(parts[0], true)?.GetComponentInChildren<InputField>();
                if (field != null)
                    field.text = parts.Length > 1 ? parts[1] : "";
                break;
            case "wait":
                // Number uses the invariant culture, so "wait 1.5" means one and a half seconds
                // whatever the machine's locale.
                Engine.Run(Number(args[0]));
                break;
            case "send":
                // At most three parts: object, method and an optional argument that keeps its
                // spaces and is passed as a string. Inactive or masked objects are reached too.
                string[] message = rest.Split(' ', 3);
                Find(message[0], false)?.SendMessage(message[1], message.Length > 2 ? message[2] : null);
                break;
            case "show":
                foreach (GameObject root in Engine.Roots)
                    Show(root.transform, "");
                break;
            case "load":
                // Reloads without a seed, so Random carries on from its current state.
                Load(rest);
                break;
            default:
                output.WriteLine("unknown command " + words[0] + "; commands: " + Commands);
                break;
        }
    }

    /// <summary>
    /// An object by name or by a path from one, where a number is a child index (Grid/5). Active
    /// objects that no mask clips come first; send also reaches the others.
    /// </summary>
    public GameObject Find(string path, bool activeOnly)
    {
        // The first step names an object anywhere in the tree. Each later step goes down one
        // level: a number picks that child index, and any other word is passed to Transform.Find.
        // For example, "Grid/5" is the sixth child of the Grid found.
        string[] steps = path.Split('/');
        // Flattened depth-first over the roots in order, so "first" below means the earliest in
        // that pre-order.
        List<GameObject> all = Engine.Roots.ToList().SelectMany(r => Tree(r.transform)).Select(t => t.gameObject).ToList();
        // Takes the first shown match. Only when there is none and inactive objects are allowed
        // does it fall back to the first match in any state.
        GameObject found = all.FirstOrDefault(g => g.name == steps[0] && Shown(g.transform)) ?? (activeOnly ? null : all.FirstOrDefault(g => g.name == steps[0]));
        foreach (string step in steps.Skip(1))
        {
            if (found == null)
                break;
            Transform t = found.transform;
            // An index past the last child, or a name with no such child, ends the walk with null.
            found = int.TryParse(step, out int index)
                ? (index < t.childCount ? t.GetChild(index).gameObject : null)
                : t.Find(step)?.gameObject;
        }
        // The final object is checked again, because a step can lead from a shown object to a
        // hidden child.
        if (found == null || (activeOnly && !Shown(found.transform)))
        {
            output.WriteLine("no " + (activeOnly ? "active " : "") + "object " + path);
            return null;
        }
        return found;
    }

    /// <summary>Active and inside every RectMask2D above it, so drawn and hit by a click.</summary>
    private static bool Shown(Transform t)
    {
        // Only the ancestors' masks count, not a RectMask2D on the object itself.
        for (Transform above = t.parent; above != null; above = above.parent)
        {
            RectMask2D mask = above.GetComponent<RectMask2D>();
            // Only the object's position point is tested, so an object whose position lies inside
            // a mask counts as shown even if part of it sticks out.
            if (mask != null && mask.enabled && !mask.IsRaycastLocationValid(t.position, null))
                return false;
        }
        return t.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Pre-order: a node, then each child's subtree in index order.
    /// </summary>
    private static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));

    private void Show(Transform t, string indent)
    {
        // A hidden node hides its whole subtree from the listing, even children that would pass
        // Shown themselves.
        if (!Shown(t))
            return;
        string line = indent + t.name;
        Text text = t.GetComponent<Text>();
        if (text != null)
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        InputField input = t.GetComponent<InputField>();
        if (input != null)
            line += " input \"" + input.text + "\"";
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
            line += " sprite " + image.sprite.name;
        // A fill below 1 is printed even when the image is disabled or has no sprite.
        if (image != null && image.fillAmount < 1)
            line += " fill " + Format(image.fillAmount);
        Slider slider = t.GetComponent<Slider>();
        if (slider != null)
            line += " value " + Format(slider.value);
        Animator animator = t.GetComponent<Animator>();
        if (animator?.state != null)
            line += " state " + animator.state;
        AudioSource audio = t.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying)
            line += " playing " + audio.clip.name;
        // The world position is left out only when it is exactly the origin.
        if (t.position != Vector3.zero)
            line += " at (" + Format(t.position.x) + ", " + Format(t.position.y) + ")";
        // DeltaAngle maps the angle into -180..180. An angle of 359.999 therefore counts as 0 and
        // prints nothing, while 350 prints as "rot 350".
        if (Math.Abs(Mathf.DeltaAngle(0, t.localEulerAngles.z)) > 0.01f)
            line += " rot " + Format(t.localEulerAngles.z);
        Graphic graphic = t.GetComponent<Graphic>();
        if (graphic != null && graphic.vertices.Count > 0)
            line += " mesh " + string.Join(" ", graphic.vertices.Select(v => "(" + Format(v.x) + ", " + Format(v.y) + ")"));
        if (t.GetComponent<Button>() != null)
            line += " [button]";
        output.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// Rounds to two decimals with "." as the point, so 0.333 prints as 0.33 and 2.0 as 2.
    /// </summary>
    private static string Format(float value) => Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Text that is not a number throws a FormatException, and Execute does not catch it.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
