using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Log-in with a social network: the callback gets whether it worked and the network's access
/// token.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    public void Login(SocialType type, Action<bool, string> callback)
    {
        if (type == SocialType.Google)
        {
            GoogleSignIn.SignIn(callback);
            return;
        }
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email" }, result =>
        {
            bool success = !result.Cancelled && string.IsNullOrEmpty(result.Error) && result.AccessToken != null;
            callback(success, success ? result.AccessToken.TokenString : null);
        });
    }
}
