using UnityEngine;

/// <summary>The lv3_2 scene.</summary>
public class Lv3_2SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
