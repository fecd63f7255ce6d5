/// <summary>
/// The states of one run, kept in GameData.gameStatus.
/// </summary>
public enum GameStatus
{
    Init,
    Ready,
    Playing,
    Pause,
    AskContinue,
    GameOver,
    Result
}
