using UnityEngine;

/// <summary>The lv2_2 scene.</summary>
public class Lv2_2SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
