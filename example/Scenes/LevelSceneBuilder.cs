using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level scene: the HUD with GameCtr (score with its "+N", time or lives, their animators, the
/// hidden score panel and the countdown popup) and blank clips for every sound a level plays.
/// </summary>
public abstract class LevelSceneBuilder : SceneBuilder
{
    protected GameCtr Hud()
    {
        GameObject hud = Make("Hud");
        GameCtr ctr = Add<GameCtr>(hud);
        Text score = Label("Score", hud, "0");
        Label("Plus", score.gameObject);
        ctr.texts = new[] { score, Label("TimeOrLife", hud) };
        ctr.scorepanel = Make("ScorePanel", hud, false).transform;
        Label("FinalScore", ctr.scorepanel.gameObject);
        ctr.Count_down = Make("Count_down", hud).transform;
        ctr.anis = new[] { Add<Animator>(score.gameObject), Add<Animator>(ctr.Count_down.gameObject) };
        Label("Icon", ctr.Count_down.gameObject);
        Label("Change", ctr.Count_down.gameObject);
        ctr.audioSource = Add<AudioSource>(hud);
        ctr.clips = new AudioClip[20];
        for (int i = 0; i < ctr.clips.Length; i++)
            ctr.clips[i] = new AudioClip("sound" + i);
        return ctr;
    }
}
