using UnityEngine;

/// <summary>The lie scene.</summary>
public class LieSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
    }
}
