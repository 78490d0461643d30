namespace Common
{
    /// <summary>
    /// common.gGameState is never set, so it stays GAME_STATE_NULL (0).
    /// </summary>
    public enum GameState
    {
        GAME_STATE_NULL = 0,
        GAME_STATE_LEVEL,
    }
}
