using UnityEngine;

/// <summary>The lv3_1 scene.</summary>
public class Lv3_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
