/*
 * Serializable containers for named entries holding string data, one with fixed arrays and one
 * with lists, plus a trigger handler that reports which indexed collider the pointer is touching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AllDataModel
{
    public ModelData[] AllData;
}

[Serializable]
public class PlayerAllDataModel
{
    public List<PlayerModelData> PlayerAllData;
}

[Serializable]
public class ModelData
{
    public string Name;
    public string IsReGet;
    public string[] Data;
}

[Serializable]
public class PlayerModelData
{
    public string Name;
    public string IsReGet;
    public List<string> Data;
}


public class PointCtr : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collidedObject)
    {
        string[] split = collidedObject.name.Split('_');
        int id = int.Parse(split[1]);

        Debug.Log("Collider=" + id);

        // The shown result is shifted by offset, but curTargetIndex keeps the raw id. For example,
        // collider "Seg_7" with offset 2 shows result 5 and stores 7.
        TurntableCtr.Instance.SetResText(id - TurntableCtr.Instance.offset);

        TurntableCtr.Instance.curTargetIndex = id;
    }
}
