// A new GameSession (0) must not be Running: StartSession returns early when it is.
public enum GameSessionState
{
    InProgress,
    Running,
    Completed,
    Canceled,
    Restarted
}
