using UnityEngine;

/// <summary>The lv2_3 scene.</summary>
public class Lv2_3SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
