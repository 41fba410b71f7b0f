/// <summary>
/// 事件类型
/// </summary>
public enum EventType
{
  PlaySound,
  GameOver,
  StartGame,
  colorUpDate,
  lieEnd,
  ShowvideoAD
}
