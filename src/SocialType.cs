/// <summary>
/// Social networks the player can log in with.
/// </summary>
public enum SocialType
{
    Facebook,
    Google
}
