using UnityEngine;

/// <summary>
/// Where the game connects: the web API (api) and the realtime game server (server), which the
/// host sets from its arguments before the first scene; and the platform name sent to the API.
/// </summary>
public class IPSetting : ManagerSingleton<IPSetting>
{
    public ApiServerModel api = new ApiServerModel() { host = "127.0.0.1", port = "8080" };
    public ApiServerModel server = new ApiServerModel() { host = "127.0.0.1", port = "9933" };

    public string GetPlatform
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "android";
                case RuntimePlatform.IPhonePlayer:
                    return "ios";
                case RuntimePlatform.WP8Player:
                case RuntimePlatform.WSAPlayerX86:
                case RuntimePlatform.WSAPlayerX64:
                case RuntimePlatform.WSAPlayerARM:
                    return "winphone";
                default:
                    return "pc";
            }
        }
    }
}
