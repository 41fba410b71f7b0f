/*
 * Builds the loading scene around LoadingScene. Its five panels all start inactive, and it adds
 * the badge and panel buttons and a separate Toast root holding a ToastManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading scene (build index 0): UIpanel 0 privacy consent, 1 unused, 2 description, 3 age
/// rating notice, 4 loading; the age-rating badge stays on screen; a toast overlay named Toast.
/// </summary>
public class LoadingSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
        GameObject root = Make("Loading");
        LoadingScene loading = Add<LoadingScene>(root);
        // The file is read from Data beside the built program while Build runs, so a missing file
        // makes Load throw.
        loading.objectsInfoListText = Data("Language.json");
        loading.UIpanel = new GameObject[5];
        string[] panels = { "Consent", "Unused", "Description", "AgeRating", "LoadingPanel" };
        for (int i = 0; i < 5; i++)
            loading.UIpanel[i] = Make(panels[i], root, false);
        // Every button in this scene calls the same A_Btn_Click, with no argument.
        ButtonTo("cadpa_badge", root, loading, "A_Btn_Click");

        GameObject consent = loading.UIpanel[0];
        Label("ConsentText", consent, "请阅读并同意隐私政策");
        ButtonTo("lookdesc_btn", consent, loading, "A_Btn_Click");
        ButtonTo("agreexy_btn", consent, loading, "A_Btn_Click");
        ButtonTo("disagreexy_btn", consent, loading, "A_Btn_Click");
        Label("DescriptionText", loading.UIpanel[2], "隐私政策说明");
        ButtonTo("exitdesc_btn", loading.UIpanel[2], loading, "A_Btn_Click");
        Label("AgeRatingText", loading.UIpanel[3], "适龄提示");
        ButtonTo("exitdescacd_btn", loading.UIpanel[3], loading, "A_Btn_Click");

        // The slider and its text live on panel 4, which starts inactive like the others.
        loading.loadSlider = Add<Slider>(Make("LoadSlider", loading.UIpanel[4]));
        loading.LoadText = Label("LoadText", loading.UIpanel[4]);

        // Toast is its own root, so it is activated together with Loading when the builder's Load
        // finishes.
        GameObject toast = Make("Toast");
        Add<ToastManager>(toast);
        Label("ToastText", toast);
    }
}
