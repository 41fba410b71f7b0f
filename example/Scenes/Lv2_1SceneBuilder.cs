using UnityEngine;

/// <summary>The lv2_1 scene.</summary>
public class Lv2_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
