using UnityEngine;

/// <summary>The lv4_1 scene.</summary>
public class Lv4_1SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
