// Stand-in for the Google sign-in plug-in, a sign-in stand-in: SignIn answers (true, token) with the
// access token in the environment variable GOOGLE_ACCESS_TOKEN, or (false, null) - a cancelled
// sign-in - when it is not set.
using System;

public static class GoogleSignIn
{
    public static void SignIn(Action<bool, string> callback)
    {
        string token = Environment.GetEnvironmentVariable("GOOGLE_ACCESS_TOKEN");
        callback(!string.IsNullOrEmpty(token), string.IsNullOrEmpty(token) ? null : token);
    }
}
