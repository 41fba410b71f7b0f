using UnityEngine;

/// <summary>The turntable scene.</summary>
public class TurntableSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
    }
}
