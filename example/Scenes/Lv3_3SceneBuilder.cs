using UnityEngine;

/// <summary>The lv3_3 scene.</summary>
public class Lv3_3SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
