using UnityEngine;

/// <summary>The eqtest scene.</summary>
public class EQTestSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
    }
}
