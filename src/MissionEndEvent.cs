/// <summary>
/// GameEvent whose only payload is the Mission in CurrentMission.
/// </summary>
public class MissionEndEvent : GameEvent {
  // 미션 게임플레이 끝남을 알림
  public Mission CurrentMission {
    get;
    set;
  }
}
