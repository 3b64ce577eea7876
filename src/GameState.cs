/// <summary>
/// Game flow state.
/// </summary>
public enum GameState
{
    None,
    Ready,
    Gameing,
    End
}
