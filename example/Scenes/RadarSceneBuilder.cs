using UnityEngine;

/// <summary>The radar scene: RadarTest drawing on a UIPolygon 200 wide, so the radius is 100.</summary>
public class RadarSceneBuilder : SceneBuilder
{
    protected override void Build()
    {
        RadarTest radar = Add<RadarTest>(Make("Radar"));
        radar.uiPolygon = Add<UIPolygon>(Make("Polygon", radar.gameObject));
        radar.uiPolygon.rectTransform.sizeDelta = new Vector2(200, 200);
    }
}
