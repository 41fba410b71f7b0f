// Stand-in for the analytics SDK: each event is counted and logged here, and sent nowhere.
using System.Collections.Generic;
using UnityEngine;

public class UmengSDK
{
    public static readonly UmengSDK Instance = new UmengSDK();
    public readonly Dictionary<string, int> counts = new Dictionary<string, int>();

    public void SetEnent(string eventId)
    {
        counts[eventId] = counts.GetValueOrDefault(eventId) + 1;
        Debug.Log("UmengSDK: " + eventId + " x" + counts[eventId]);
    }
}
