using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件中心
/// </summary>
public class EventCtrl
{
  private Dictionary<EventType, System.Action> eventLib = new Dictionary<EventType, System.Action>();

  //单例声明
  public static readonly EventCtrl Instance = new EventCtrl();
  private EventCtrl()
  {

  }
  /// <summary>
  /// 添加监听
  /// </summary>
  /// <param name="_type"></param>
  /// <param name="_fun"></param>
  public void AddListener(EventType _type, System.Action _fun)
  {
    if (eventLib.ContainsKey(_type))
    {
      // Adding the same delegate twice makes it run twice per dispatch, and each removal takes out
      // one copy.
      eventLib[_type] += _fun;
    }
    else
    {
      eventLib[_type] = _fun;
    }
  }
  /// <summary>
  /// 移除监听
  /// </summary>
  /// <param name="_type"></param>
  /// <param name="_fun"></param>
  public void PopListener(EventType _type, System.Action _fun)
  {
    if (eventLib.ContainsKey(_type))
    {
      // Removing the last handler leaves the key mapped to null, which the ?. in DispatchEvent
      // tolerates.
      eventLib[_type] -= _fun;
    }
  }
  /// <summary>
  /// 分发事件
  /// </summary>
  /// <param name="_type"></param>
  public void DispatchEvent(EventType _type)
  {
    if (eventLib.ContainsKey(_type))
    {
      eventLib[_type]?.Invoke();
    }
  }
}
