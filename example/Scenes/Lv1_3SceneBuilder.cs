using UnityEngine;

/// <summary>The lv1_3 scene.</summary>
public class Lv1_3SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
