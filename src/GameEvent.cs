/// <summary>
/// Base of every event sent through EventDispatcher, whose listeners are keyed by runtime type.
/// </summary>
public class GameEvent
{
}
