using UnityEngine;

/// <summary>The love scene.</summary>
public class LoveSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
    }
}
