using UnityEngine;

/// <summary>The lv1_1 scene.</summary>
public class Lv1_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
