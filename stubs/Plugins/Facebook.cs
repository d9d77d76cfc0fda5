// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in stand-in: FB.Init succeeds at once, and
// LogInWithReadPermissions answers with the access token in the environment variable
// FB_ACCESS_TOKEN, or with a cancelled log-in when it is not set.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public class AccessToken
    {
        public AccessToken(string tokenString) { TokenString = tokenString; }
        public string TokenString { get; private set; }
    }

    public interface ILoginResult
    {
        bool Cancelled { get; }
        string Error { get; }
        AccessToken AccessToken { get; }
    }

    public static class FB
    {
        class LoginResult : ILoginResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; }
            public AccessToken AccessToken { get; set; }
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string token = Environment.GetEnvironmentVariable("FB_ACCESS_TOKEN");
            var result = string.IsNullOrEmpty(token) ? new LoginResult { Cancelled = true }
                : new LoginResult { AccessToken = new AccessToken(token) };
            callback(result);
        }
    }
}
