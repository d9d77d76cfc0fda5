/// <summary>
/// The scenes the game moves to; GameManager.LoadLevel loads the scene of that name.
/// </summary>
public enum ESceneName
{
    Hall,
    Lobby
}
