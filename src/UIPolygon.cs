using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Radar polygon: the centre, then one vertex per value at value × radius, on axes evenly spaced
/// clockwise from the top.
/// </summary>
public class UIPolygon : MaskableGraphic
{
    private List<float> values = new List<float>();

    public void DrawPolygon(List<float> datas)
    {
        values = new List<float>(datas);
        SetVerticesDirty();
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        float radius = Mathf.Min(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y) / 2f;
        vh.AddVert(Vector3.zero, color, Vector2.zero);
        for (int i = 0; i < values.Count; i++)
        {
            float angle = 2f * Mathf.PI * i / values.Count;
            vh.AddVert(new Vector3(Mathf.Sin(angle), Mathf.Cos(angle)) * (values[i] * radius), color, Vector2.zero);
        }
        // One triangle from the centre to each edge, the last closing back to the first vertex.
        for (int i = 1; i <= values.Count; i++)
        {
            vh.AddTriangle(0, i, i % values.Count + 1);
        }
    }
}
