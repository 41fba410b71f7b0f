using UnityEngine;

/// <summary>The recombin scene.</summary>
public class RecombinSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
    }
}
