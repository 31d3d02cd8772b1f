/// <summary>
/// Error codes of the game status document (GameStatus.ErrorCode); 0 means the game server is
/// available.
/// </summary>
public enum GameErrors
{
    NOERROR = 0,
}
