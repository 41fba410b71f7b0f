using UnityEngine;

/// <summary>The lv1_2 scene.</summary>
public class Lv1_2SceneBuilder : LevelSceneBuilder
{
    protected override void Build()
    {
    }
}
