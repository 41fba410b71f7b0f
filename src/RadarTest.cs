/*
 * Draws a five-value shape with UIPolygon at start and redraws it with new random values on each
 * left mouse click.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadarTest : MonoBehaviour {
    public UIPolygon uiPolygon;

    private List<float> datas = new List<float>();

    // Use this for initialization
    void Start () {
        datas.Add(0.92f);
        datas.Add(0.31f);
        datas.Add(0.36f);
        datas.Add(0.28f);
        datas.Add(0.35f);
        uiPolygon.DrawPolygon(datas);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                // Each new value lies between 0 and 1, the same range as the starting values.
                datas[i] = Random.Range(0f, 1f);
            }
            uiPolygon.DrawPolygon(datas);
        }
    }
}
