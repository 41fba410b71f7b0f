using System.Linq;
using UnityEngine;

/// <summary>
/// 本地数据存取，保存在PlayerPrefs中
/// </summary>
public class GameDataManager
{
  public static bool GetBool(string _key)
  {
    return PlayerPrefs.GetInt(_key) == 1;
  }

  public static void SetBool(string _key, bool _value)
  {
    PlayerPrefs.SetInt(_key, _value ? 1 : 0);
  }

  public static int GetInt(string _key)
  {
    return PlayerPrefs.GetInt(_key);
  }

  public static void SetInt(string _key, int _value)
  {
    PlayerPrefs.SetInt(_key, _value);
  }

  // 数组以逗号分隔保存
  public static int[] GetIntArray(string _key)
  {
    string str = PlayerPrefs.GetString(_key);
    return str == "" ? new int[0] : str.Split(',').Select(int.Parse).ToArray();
  }

  public static void SetIntArray(string _key, int[] _value)
  {
    PlayerPrefs.SetString(_key, string.Join(",", _value));
  }
}
