/// <summary>
/// The scenes; GameManager.LoadLevel loads the scene of that name.
/// </summary>
public enum ESceneName
{
    Login,
    Register,
    Hall,
    Lobby
}
