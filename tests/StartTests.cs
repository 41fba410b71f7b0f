/*
 * Drives scenes through Session command strings such as wait, click, send, type, press, load and
 * show, then checks the screen text they return, named objects and Host flags. The tests cover the
 * consent and loading flow, remembered consent, toast timing, the radar polygon and the messages
 * for unknown scenes and commands.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartAsksConsentThenLoadsAndHandsOverToSceneOne()
    {
        Session game = new Session("loading");
        Assert.DoesNotContain("Consent", game.Show());
        // The consent panel appears only after the first second of the loading scene.
        Assert.Contains("Consent", game.Do("wait 1", "show"));
        Assert.Contains("DescriptionText", game.Do("click lookdesc_btn", "show"));
        Assert.DoesNotContain("DescriptionText", game.Do("click exitdesc_btn", "show"));
        Assert.Contains("AgeRatingText", game.Do("click cadpa_badge", "show"));
        Assert.DoesNotContain("AgeRatingText", game.Do("click exitdescacd_btn", "show"));

        string screen = game.Do("click agreexy_btn", "wait 0.5", "show");
        Assert.DoesNotContain("Consent", screen);
        Assert.Equal("同意", GameTempData.textInfo["agree"]);
        // The percent is parsed from the loading label. Half a second after agreeing it must be
        // strictly between 0 and 100, so loading is still in progress.
        int percent = int.Parse(Regex.Match(screen, "读取本地数据中(\\d+)%").Groups[1].Value);
        Assert.InRange(percent, 1, 99);

        // The bar finishes once the next scene holds at 0.9, and the scene waits for the permission.
        Assert.DoesNotContain("scene 1 is active", game.Do("wait 5"));
        Assert.Equal(1f, game.Get<Slider>("LoadSlider").value);
        Assert.Equal("读取本地数据中100%.....", game.Text("LoadText"));
        // Sending GetPermissionOk to the Loading object is what lets scene 1 become active. No
        // root objects remain afterwards.
        Assert.Contains("scene 1 is active", game.Do("send Loading GetPermissionOk ok", "wait 3"));
        Assert.Empty(Engine.Roots);
    }

    [Fact]
    public void AgreementIsRememberedAndDisagreementQuits()
    {
        Session first = new Session("loading");
        first.Do("wait 1", "click agreexy_btn");
        // This session uses seed 1 and the first session's DataFolder, so it finds the stored
        // agreement, skips consent and reaches 100% within 2 seconds.
        Session second = new Session("loading", 1, first.DataFolder);
        string screen = second.Do("wait 2", "show");
        Assert.DoesNotContain("Consent", screen);
        Assert.Contains("读取本地数据中100%", screen);

        Session refusing = new Session("loading");
        refusing.Do("wait 1", "click disagreexy_btn");
        // Host.Quit records that disagreeing asked the app to quit.
        Assert.True(refusing.Host.Quit);
    }

    [Fact]
    public void ToastShowsItsFullTimeFromTheLatestMessage()
    {
        Session game = new Session("loading");
        Assert.Contains("ToastText \"hello\"", game.Do("send Toast ShowToast hello", "show"));
        Assert.DoesNotContain("Toast", game.Do("wait 3.1", "show"));

        // "a" is shown at 0 s and "b" at 2 s. At 4 s "b" is still visible and by 5.1 s it is gone,
        // so the 3-second timer restarts from the latest message.
        game.Do("send Toast ShowToast a", "wait 2", "send Toast ShowToast b", "wait 2");
        Assert.Contains("ToastText \"b\"", game.Show());
        Assert.DoesNotContain("Toast", game.Do("wait 1.1", "show"));
    }

    [Fact]
    public void RadarDrawsFiveValuesAndRedrawsOnPress()
    {
        // Seed 3 fixes the random radar values, so the exact vertex below can be asserted.
        Session game = new Session("radar", 3);
        game.Do("wait 0.1");
        UIPolygon polygon = game.Get<UIPolygon>("Polygon");
        // Six vertices are the centre plus one point per value. The first value is drawn straight
        // up at length 92.
        Assert.Equal(6, polygon.vertices.Count);
        Assert.Equal(Vector3.zero, polygon.vertices[0]);
        Assert.Equal(new Vector3(0, 92), polygon.vertices[1]);
        Vector3[] before = polygon.vertices.ToArray();

        game.Do("press");
        Assert.Equal(6, polygon.vertices.Count);
        Assert.NotEqual(before, polygon.vertices.ToArray());
        // The bound of 100.001 leaves room for float rounding on a full-length value of 100.
        Assert.All(polygon.vertices, v => Assert.InRange(v.magnitude, 0, 100.001f));
    }

    [Fact]
    public void UnknownScenesAndCommandsListTheRightOnes()
    {
        Session game = new Session("radar");
        // Load returns false for an unknown scene. The load command answers with the list of known
        // scenes, and an unknown command lists the valid ones.
        Assert.False(game.Host.Load("nowhere"));
        Assert.Contains("scenes: loading, radar", game.Do("load nowhere"));
        Assert.Contains("commands: click NAME", game.Do("jump"));
        Assert.Contains("no active object Nothing", game.Do("click Nothing"));
    }
}
