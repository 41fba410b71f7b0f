using UnityEngine;

/// <summary>The playboy scene.</summary>
public class PlayboySceneBuilder : SceneBuilder
{
    protected override void Build()
    {
    }
}
