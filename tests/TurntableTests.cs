/*
 * Exercises the decision wheel scene: spinning onto an answer, picking a question, editing, adding
 * from a template or from scratch, deleting, the no-repeat switch and the refusal messages. State
 * persists as AllDataModel JSON under the PlayerPrefs key PlayerData, which Saved reads back.
 * Sessions sharing a DataFolder simulate a restart. Helpers read texts from the children of a
 * named object.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The decision wheel. The defaults: 周末去哪儿 (3 answers), 午饭吃什么 (5), 谁来洗碗 (2); the first
/// template is 今晚看什么.
/// </summary>
public class TurntableTests
{
    /// <summary>
    /// Maps every direct child of the object found at path through read, in child order.
    /// </summary>
    private static string[] Children(Session s, string path, Func<Transform, string> read)
    {
        Transform parent = s.Find(path).transform;
        return Enumerable.Range(0, parent.childCount).Select(i => read(parent.GetChild(i))).ToArray();
    }

    private static string[] Entries(Session s) => Children(s, "CheckContent", t => t.GetComponentInChildren<Text>().text);

    /// <summary>
    /// Reads the stored list straight from PlayerPrefs, so the assertions check what was persisted
    /// rather than what is on screen.
    /// </summary>
    private static ModelData[] Saved() => JsonUtility.FromJson<AllDataModel>(PlayerPrefs.GetString("PlayerData")).AllData;

    /// <summary>
    /// ResText is the label under the top pointer and the one undimmed slice lies there too. In the
    /// wheel's frame the top is at 90 - turn; a label lies along its own -x, slices fill from the
    /// bottom clockwise.
    /// </summary>
    private static void AssertAnswerUnderPointer(Session s)
    {
        // For example, a wheel turned to z = 18 has its top at 72 degrees.
        float top = 90 - s.Find("Turntab").transform.localEulerAngles.z;
        Transform texts = s.Find("TextGroup").transform, items = s.Find("Items").transform;
        float slice = 360f / texts.childCount;
        // Mathf.DeltaAngle handles wrap-around at 360 degrees. With 10 slices an angle counts as
        // top if it is within 18 degrees.
        Func<float, bool> atTop = angle => Math.Abs(Mathf.DeltaAngle(angle, top)) < slice / 2;
        // Single fails unless exactly one label is at the top. The +180 turns the label's -x
        // direction into an angle.
        Transform label = Enumerable.Range(0, texts.childCount).Select(texts.GetChild)
            .Single(t => atTop(texts.localEulerAngles.z + t.localEulerAngles.z + 180));
        Assert.Equal(label.GetComponent<Text>().text, s.Text("ResText"));
        // Each slice's first child is a dimming overlay, and exactly one slice must have it
        // hidden.
        int lit = Enumerable.Range(0, items.childCount).Single(i => !items.GetChild(i).GetChild(0).gameObject.activeSelf);
        // Worked through with 10 slices and z = 18: top is 72, and slice 4 has its centre at -90 +
        // 4.5 * 36 = 72.
        Assert.True(atTop(-90 + (lit + 0.5f) * slice));
    }

    [Fact]
    public void SpinStopsOnTheAnswerUnderThePointer()
    {
        // Seeds 3 and 6 must stop on different answers, so the result follows the random seed
        // rather than a fixed angle.
        string[] results = new[] { 3, 6 }.Select(seed =>
        {
            Session s = new Session("turntable", seed);
            Assert.Equal("? ? ?", s.Text("ResText"));
            s.Do("click Point", "wait 0.5");
            Assert.True(s.Get<AudioSource>("Tick(Clone)").isPlaying);
            // Polls every 0.1 s, for at most 5 s, until the stop sound object is created.
            for (int i = 0; i < 50 && s.Find("Stop(Clone)") == null; i++)
                s.Do("wait 0.1");
            Assert.True(s.Get<AudioSource>("Stop(Clone)").isPlaying);
            AssertAnswerUnderPointer(s);
            return s.Text("ResText");
        }).ToArray();
        Assert.NotEqual(results[0], results[1]);
    }

    [Fact]
    public void ChoosingAnEntryShowsItsWheel()
    {
        Session s = new Session("turntable");
        s.Do("click ListBtn", "click Item_1");
        Assert.True(s.Find("GamePage").activeSelf);
        Assert.Equal("午饭吃什么", s.Text("TipsNameText"));
        string[] answers = { "米饭", "面条", "饺子", "火锅", "沙拉" };
        // The five answers are laid out twice, which gives ten labels, ten divider lines and ten
        // slices.
        Assert.Equal(answers.Concat(answers), Children(s, "TextGroup", t => t.GetComponent<Text>().text));
        Assert.Equal(10, s.Find("LineGroup").transform.childCount);
        Assert.Equal(10, s.Find("Items").transform.childCount);
    }

    [Fact]
    public void EditSavesTheChangedQuestion()
    {
        Session s = new Session("turntable");
        s.Do("click ListBtn", "click Item_0/PenBtn");
        // The question field comes first, then one field per answer. The ?. yields null for
        // children without an InputField.
        Assert.Equal(new[] { "周末去哪儿", "公园", "电影院", "在家" }, Children(s, "ModifyContent", t => t.GetComponent<InputField>()?.text).Take(4));
        // ModifyContent/3 is the third answer, 在家, which becomes 书店.
        s.Do("type Question 周日去哪儿", "type ModifyContent/3 书店", "click ModifyOkBtn");
        Assert.Equal("1、周日去哪儿", Entries(s)[0]);
        Assert.Equal(new[] { "公园", "电影院", "书店" }, Saved()[0].Data);
    }

    [Fact]
    public void TemplateIsAddedToTheList()
    {
        Session s = new Session("turntable");
        s.Do("click ListBtn", "click AddBtn", "click Template_0", "click ModifyOkBtn");
        // List entries are numbered as "N、question". The template is appended as the fourth entry,
        // which is index 3 in the saved data.
        Assert.Equal(new[] { "1、周末去哪儿", "2、午饭吃什么", "3、谁来洗碗", "4、今晚看什么" }, Entries(s));
        Assert.Equal(new[] { "喜剧片", "动画片", "纪录片" }, Saved()[3].Data);
    }

    [Fact]
    public void OwnQuestionIsAddedFromAnEmptyPage()
    {
        Session s = new Session("turntable");
        s.Do("click ListBtn", "click AddBtn", "click AddTemplateBtn");
        // The page starts with an empty question field and one empty answer field. The last three
        // children have no InputField until AddOneBtn turns child 2 into one.
        Assert.Equal(new[] { "", "", null, null, null }, Children(s, "AddContent", t => t.GetComponent<InputField>()?.text));
        s.Do("type Question 明天穿什么", "type Answer 裙子", "click AddOneBtn", "type AddContent/2 裤子", "click AddTemplateOkBtn");
        Assert.Equal("4、明天穿什么", Entries(s)[3]);
        Assert.Equal(new[] { "裙子", "裤子" }, Saved()[3].Data);
        // IsReGet defaults to "1", and clicking Knob stores "0" instead, as checked below.
        Assert.Equal("1", Saved()[3].IsReGet);
    }

    [Fact]
    public void DeleteKeepsTheListAndTheSelectionAcrossARestart()
    {
        Session s = new Session("turntable");
        // Selects 谁来洗碗 at index 2, enters edit mode, deletes the first entry and leaves edit mode.
        s.Do("click ListBtn", "click Item_2", "click ListBtn", "click EditBtn", "click Item_0/DeleteBtn", "click EditBtn");
        Assert.Equal(new[] { "1、午饭吃什么", "2、谁来洗碗" }, Entries(s));

        Session again = new Session("turntable", 1, s.DataFolder);
        Assert.Equal("谁来洗碗", again.Text("TipsNameText"));
        again.Do("click ListBtn");
        Assert.Equal(new[] { "1、午饭吃什么", "2、谁来洗碗" }, Entries(again));
        // The selection follows the entry, so it moves from index 2 to index 1.
        Assert.True(again.Find("Item_1/Selected").activeSelf);
    }

    [Fact]
    public void DeletingEveryQuestionBringsBackTheDefaultsAtTheNextStart()
    {
        Session s = new Session("turntable");
        // Each deletion shifts the rest up, so deleting Item_0 three times empties the list.
        s.Do("click ListBtn", "click EditBtn", "click Item_0/DeleteBtn", "click Item_0/DeleteBtn", "click Item_0/DeleteBtn");
        Assert.Empty(Entries(s));
        Assert.Empty(Saved());

        Session again = new Session("turntable", 1, s.DataFolder);
        again.Do("click ListBtn");
        // An empty saved list is not kept: the next start restores the three defaults.
        Assert.Equal(new[] { "1、周末去哪儿", "2、午饭吃什么", "3、谁来洗碗" }, Entries(again));
    }

    [Fact]
    public void NoRepeatSwitchIsSavedByBothOkButtons()
    {
        Session s = new Session("turntable");
        s.Do("click ListBtn", "click AddBtn", "click Template_1", "click Knob", "click ModifyOkBtn");
        // The Knob setting is stored by ModifyOkBtn on the template page and by AddTemplateOkBtn
        // on the blank page.
        Assert.Equal("0", Saved()[3].IsReGet);

        s = new Session("turntable");
        s.Do("click ListBtn", "click AddBtn", "click AddTemplateBtn", "click Knob");
        s.Do("type Question 要不要午睡", "type Answer 要", "click AddOneBtn", "type AddContent/2 不要", "click AddTemplateOkBtn");
        Assert.Equal("0", Saved()[3].IsReGet);
    }

    [Fact]
    public void OkRefusesIncompleteQuestions()
    {
        Session s = new Session("turntable");
        // Typing with no text clears the question field.
        s.Do("click ListBtn", "click Item_0/PenBtn", "type Question", "click ModifyOkBtn");
        Assert.Equal("请输入问题", s.Text("TiShiText"));
        s.Do("type Question 周末去哪儿", "type ModifyContent/2", "click ModifyOkBtn");
        Assert.Equal("请输入答案", s.Text("TiShiText"));
        for (int i = 0; i < 7; i++)
            s.Do("click AddOneBtn");
        // 14 children is the ceiling. The next click is refused with 答案已达上限 and the count does not
        // grow.
        Assert.Equal(14, s.Find("ModifyContent").transform.childCount);
        s.Do("click AddOneBtn");
        Assert.Equal("答案已达上限", s.Text("TiShiText"));
        Assert.Equal(14, s.Find("ModifyContent").transform.childCount);

        // A new question with only one answer is refused with 至少输入两个答案.
        s.Do("click CloseModifyBtn", "click AddBtn", "click AddTemplateBtn", "type Question 吃不吃", "type Answer 吃", "click AddTemplateOkBtn");
        Assert.Equal("至少输入两个答案", s.Text("TiShiText"));
        // None of the refused attempts reached storage: the first question keeps its answers and
        // only three questions are stored.
        Assert.Equal(new[] { "公园", "电影院", "在家" }, Saved()[0].Data);
        Assert.Equal(3, Saved().Length);
    }
}
