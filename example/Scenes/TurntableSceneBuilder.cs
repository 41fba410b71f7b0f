using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The turntable scene: TurntableCtr's pages (0 game, 1 list, 2 edit, 3 template, 4 add), its
/// prefabs, the wheel of radius R about the origin and a fixed pointer at the top of its rim.
/// Slices fill from the bottom clockwise, each line stands up from the centre with its collider at
/// the tip (0, R), and each label's text lies along its own -x: then the label under the pointer is
/// the script's id - offset and its slice id - 2 * offset. The pointer's collider sits the two radii
/// to its left, the way the rim turns, so a line's tip first touches it just as it passes the top.
/// </summary>
public class TurntableSceneBuilder : SceneBuilder
{
    private const float R = 200f;
    private const float Touch = 15f;

    protected override void Build()
    {
        GameObject root = Make("Turntable");
        TurntableCtr turntable = Add<TurntableCtr>(root);
        turntable.SystemData = Data("SystemData.json");
        turntable.PlayerInitData = Data("PlayerInitData.json");
        turntable.Pages = new GameObject[5];
        string[] pages = { "GamePage", "ListPage", "EditPage", "TemplatePage", "AddPage" };
        for (int i = 0; i < 5; i++)
            turntable.Pages[i] = Make(pages[i], root, i == 0);

        // Prefabs[2] is not used by the script.
        turntable.Prefabs = new GameObject[7];
        turntable.Prefabs[0] = Prefab("AnswerRow");
        Add<InputField>(turntable.Prefabs[0]);
        turntable.Prefabs[1] = Entry();
        turntable.Prefabs[3] = Prefab("Label");
        Add<Text>(turntable.Prefabs[3]);
        turntable.Prefabs[4] = Prefab("Line");
        Add<Image>(turntable.Prefabs[4]);
        CircleCollider2D tip = Add<CircleCollider2D>(turntable.Prefabs[4]);
        tip.offset = new Vector2(0, R);
        tip.radius = Touch;
        turntable.Prefabs[5] = Sound("Tick");
        turntable.Prefabs[6] = Sound("Stop");
        turntable.ItemPrefabs = new GameObject[10];
        Sprite[] slices = Sprites("slice_", 10);
        for (int i = 0; i < 10; i++)
        {
            turntable.ItemPrefabs[i] = Prefab("Slice_" + i);
            Add<Image>(turntable.ItemPrefabs[i]).sprite = slices[i];
            Picture("Shade", turntable.ItemPrefabs[i], new Sprite("shade"));
        }

        GameObject game = turntable.Pages[0];
        turntable.Turntab = Picture("Turntab", game, new Sprite("wheel")).gameObject;
        Make("Items", turntable.Turntab);
        turntable.LineGroup = Make("LineGroup", turntable.Turntab);
        turntable.TextGroup = Make("TextGroup", turntable.Turntab);
        GameObject point = ButtonTo("Point", game, turntable, "OnPointBtn");
        GameObject pointer = Picture("Pointer", point, new Sprite("pointer")).gameObject;
        pointer.transform.localPosition = new Vector3(0, R);
        Add<PointCtr>(pointer);
        CircleCollider2D touch = Add<CircleCollider2D>(pointer);
        touch.offset = new Vector2(-2 * Touch, 0);
        touch.radius = Touch;
        turntable.TipsNameText = Label("TipsNameText", game);
        turntable.ResText = Label("ResText", game, "? ? ?");
        ButtonTo("ResetBtn", game, turntable, "OnResetTurntable");
        ButtonTo("ListBtn", game, turntable, "OnListBtn");

        GameObject list = turntable.Pages[1];
        turntable.CheckContent = Make("CheckContent", list);
        turntable.EditBtn = ButtonTo("EditBtn", list, turntable, "OnEditBtn");
        Label("EditText", turntable.EditBtn, "编辑");
        ButtonTo("AddBtn", list, turntable, "OnAddBtn");
        ButtonTo("BackGameBtn", list, turntable, "OnBackGameBtn");

        turntable.ModifyContent = Content("ModifyContent", turntable.Pages[2], turntable, "ModifyOkBtn");
        ButtonTo("CloseModifyBtn", turntable.Pages[2], turntable, "OnCloseModifyBtn");

        GameObject templates = turntable.Pages[3];
        PlayerItem picker = Add<PlayerItem>(templates);
        ModelData[] system = JsonUtility.FromJson<AllDataModel>(turntable.SystemData.text).AllData;
        for (int i = 0; i < system.Length; i++)
            Label("Name", ButtonTo("Template_" + i, templates, picker, "OnSystemBtn"), system[i].Name);
        ButtonTo("AddTemplateBtn", templates, turntable, "OnAddTemplateBtn");
        ButtonTo("CloseSelectTemplateBtn", templates, turntable, "OnCloseSelectTemplateBtn");

        turntable.AddContent = Content("AddContent", turntable.Pages[4], turntable, "AddTemplateOkBtn");
        ButtonTo("CloseAddTemplateBtn", turntable.Pages[4], turntable, "OnCloseAddTemplateBtn");

        turntable.TiShi = Make("TiShi", root, false);
        Label("TiShiText", turntable.TiShi);
    }

    /// <summary>A list entry: its name, the selection mark, the pen and the delete button.</summary>
    private GameObject Entry()
    {
        GameObject entry = Prefab("Item");
        PlayerItem item = Add<PlayerItem>(entry);
        Wire(entry, item, "OnClickBtn");
        Label("Name", entry);
        Picture("Selected", entry, new Sprite("selected")).gameObject.SetActive(false);
        ButtonTo("PenBtn", entry, item, "OnPenBtn");
        ButtonTo("DeleteBtn", entry, item, "OnDeleteBtn").SetActive(false);
        return entry;
    }

    private GameObject Sound(string name)
    {
        GameObject sound = Prefab(name);
        Add<AudioSource>(sound).clip = new AudioClip(name.ToLowerInvariant());
        return sound;
    }

    /// <summary>
    /// The question row, the first answer row, then the three fixed children: the add-answer
    /// button, the no-repeat switch with its knob, and OK.
    /// </summary>
    private GameObject Content(string name, GameObject page, TurntableCtr turntable, string ok)
    {
        GameObject content = Make(name, page);
        Add<InputField>(Make("Question", content));
        Add<InputField>(Make("Answer", content));
        ButtonTo("AddOneBtn", content, turntable, "OnAddOneBtn");
        GameObject knob = ButtonTo("Knob", Picture("NoReGet", content).gameObject, turntable, "OnNoReGetBtn");
        knob.transform.localPosition = new Vector3(-25, -2);
        ButtonTo(ok, content, turntable, "On" + ok);
        return content;
    }
}
