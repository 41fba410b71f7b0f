using UnityEngine;

/// <summary>The lovers scene.</summary>
public class LoversSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
    }
}
