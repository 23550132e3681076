/// <summary>
/// GameEvent whose only payload is the Mission in CurrentMission.
/// </summary>
public class MissionStartEvent : GameEvent {
  // 미션 화살표 클릭해서 미션으로 넘어가면 호출됨.
  public Mission CurrentMission {
    get;
    set;
  }
}
