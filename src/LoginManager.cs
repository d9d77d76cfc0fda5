/*
 * Runs the sign-in flow. A password, Facebook or Google login first goes to a web endpoint, and a
 * successful reply replaces GameManager's user info. The user is then logged into the
 * SmartFoxServer connection with the access token from that reply. When the socket is not
 * connected, Reconnect is called and the CONNECTION event in OnEventHandler starts the same
 * realtime login, and a LOGIN event with a user loads the Hall scene. Login type, username and
 * encrypted password are kept in PlayerPrefs so the constructor can replay the last login, and a
 * refused or failed reply clears them.
 */
using System;
using Facebook.Unity;
using Fields;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginManager: ManagerSingleton<LoginManager>, IDisposable, IRoom
{
    private string passRegister;
    /// <summary>
    /// Opened by OnConfirmMessage for update dialogs; while it stays empty nothing is opened.
    /// </summary>
    private string linkUpdate = string.Empty;
    /// <summary>
    /// Scratch table for the custom form field, shared by the Facebook, Google and register
    /// requests; each caller clears it before adding because Hashtable.Add throws on a key that is
    /// already present.
    /// </summary>
    private Hashtable hash = new Hashtable();

    /// <summary>
    /// Creating the instance immediately tries an automatic login from the saved cache.
    /// </summary>
    public LoginManager()
    {
        LoginCache();
    }

    /// <summary>
    /// Always null.
    /// </summary>
    public List<IPlayer> playersInRoom
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Posts the push token only when GameManager has a device token, reading username and access
    /// token from userInfo, which the authentication callbacks fill in; no callback is passed, so
    /// the reply is not handled here.
    /// </summary>
    public void SendRegistrationId()
    {
        if (!string.IsNullOrEmpty(Singleton<GameManager>.Instance.deviceToken))
        {
            Utility.ShowDebugLog("Send registration Id:" + Singleton<GameManager>.Instance.deviceToken);
            WWWForm send = new WWWForm();
            send.AddField("username", Singleton<GameManager>.Instance.userInfo.username);
            send.AddField("accesstoken", Singleton<GameManager>.Instance.userInfo.accessToken);
            send.AddField("devtoken", Singleton<GameManager>.Instance.deviceId);
            send.AddField("reg_id", Singleton<GameManager>.Instance.deviceToken);
            send.AddField("game", "IPLAY");
            ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_PUSH_REGISTRATION_ID, send, null);
        }
        else
        {
            Utility.ShowDebugLog("Device token empty");
        }
    }

    /// <summary>
    /// Replays the last saved login type. The type key holds one value, so at most one of the
    /// password, Google or Facebook paths starts, and the password path also needs a saved username
    /// and a non-empty decrypted password. Facebook must wait for FB.Init, so its check runs in
    /// OnInitFacebook, either as the init callback or at once when the SDK is already initialized.
    /// </summary>
    public void LoginCache()
    {
        string password = Utility.Convert.Decrypt(PlayerPrefs.GetString(Cache.SAVE_PASSWORD));
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(Cache.SAVE_USERNAME)) && !string.IsNullOrEmpty(password) && PlayerPrefs.GetString(Cache.SAVE_LOGIN_TYPE, string.Empty) == "normal")
        {
            this.OnLoginHttp(PlayerPrefs.GetString(Cache.SAVE_USERNAME), password);
        }

        //Login google
        if (PlayerPrefs.GetString(Cache.SAVE_LOGIN_TYPE, string.Empty) == "google")
        {
            OnLoginGoogle();
        }

        //Login facebook
        if (!FB.IsInitialized)
        {
            FB.Init(OnInitFacebook);
        }
        else
        {
            OnInitFacebook();
        }
    }

    /// <summary>
    /// After init facebook api
    /// </summary>
    void OnInitFacebook()
    {
        if (PlayerPrefs.GetString(Cache.SAVE_LOGIN_TYPE) == "facebook")
        {
            OnLoginFacebook();
        }
    }

    /// <summary>
    /// Opens the update link for both the forced and the optional update dialog; other dialog types
    /// are ignored.
    /// </summary>
    void OnConfirmMessage(eDialogSureType type)
    {
        if (type == eDialogSureType.eMustUpdate || type == eDialogSureType.eUpdate)
        {
            if (!string.IsNullOrEmpty(linkUpdate))
            {
                Application.OpenURL(linkUpdate);
            }
        }
    }

    /// <summary>
    /// The cache is written as a normal login before the reply arrives; OnAuthentication clears it
    /// again if the server refuses or cannot be reached. hash_devtoken is the device id passed
    /// through Utility.Convert.SHA256.
    /// </summary>
    public void OnLoginHttp(string userName, string password)
    {
        UIManager.Instance.showWaitting("Đang đăng nhập", null);
        WWWForm send = new WWWForm();
        send.AddField("username", userName);
        send.AddField("password", password);
        send.AddField("game", "IPLAY");
        send.AddField("cp", Singleton<GameManager>.Instance.sys_info.cp);
        send.AddField("devtoken", Singleton<GameManager>.Instance.deviceId);
        send.AddField("hash_devtoken", Utility.Convert.SHA256(Singleton<GameManager>.Instance.deviceId));
        send.AddField("platform", IPSetting.Instance.GetPlatform);

        SaveLoginCache(userName, password, "normal");
        Utility.ShowDebugLog("devtoken " + Singleton<GameManager>.Instance.deviceId);
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_LOGIN, send, OnAuthentication);
    }

    /// <summary>
    /// On social success the Facebook access token, not a password, is posted to the quick-register
    /// endpoint with the referrer name in the custom field. Only the login type is cached, because
    /// SaveLoginCache skips the null username and password and leaves saved ones in place. A failed
    /// social login clears the cache so the next start does not retry Facebook.
    /// </summary>
    public void OnLoginFacebook()
    {
        UIManager.Instance.showWaitting("Đang đăng nhập", null);
        Singleton<SocialManager>.Instance.Login(SocialType.Facebook, (success, accessToken) =>
        {
            if (success)
            {
                WWWForm send = new WWWForm();
                send.AddField("game", "IPLAY");
                send.AddField("cp", Singleton<GameManager>.Instance.sys_info.cp);
                send.AddField("devtoken", Singleton<GameManager>.Instance.deviceId);
                send.AddField("platform", IPSetting.Instance.GetPlatform);
                send.AddField("socialname", "FACEBOOK");
                send.AddField("accesstoken", accessToken);
                send.AddField("hash_devtoken", Utility.Convert.SHA256(Singleton<GameManager>.Instance.deviceId));
                this.hash.Clear();
                this.hash.Add("partner_referer", Singleton<GameManager>.Instance.myReferenName);
                send.AddField("custom", JSON.JsonEncode(this.hash));
                SaveLoginCache(null, null, "facebook");
                ServerWeb.HttpSimpleAuthentication(ServerWeb.URl_QUICK_REGISTER, send, OnAuthentication);
            }
            else
            {
                ClearCacheLogin();
                UIManager.Instance.ShowMessage("Đăng nhập thất bại.");
                UIManager.Instance.closeWaitting();
            }
        });
    }

    /// <summary>
    /// Same request as the Facebook path with socialname GOOGLE; unlike that path, a failed social
    /// login leaves the saved cache untouched.
    /// </summary>
    public void OnLoginGoogle()
    {
        UIManager.Instance.showWaitting("Đang đăng nhập", null);

        Singleton<SocialManager>.Instance.Login(SocialType.Google, (success, accessToken) =>
        {
            //Callback when finish login
            if (success)
            {
                Utility.ShowDebugLog("Call login google....");

                WWWForm send = new WWWForm();
                send.AddField("game", "IPLAY");
                send.AddField("cp", Singleton<GameManager>.Instance.sys_info.cp);
                send.AddField("devtoken", Singleton<GameManager>.Instance.deviceId);
                send.AddField("platform", IPSetting.Instance.GetPlatform);
                send.AddField("socialname", "GOOGLE");
                send.AddField("accesstoken", accessToken);
                send.AddField("hash_devtoken", Utility.Convert.SHA256(Singleton<GameManager>.Instance.deviceId));
                this.hash.Clear();
                this.hash.Add("partner_referer", Singleton<GameManager>.Instance.myReferenName);
                send.AddField("custom", JSON.JsonEncode(this.hash));
                SaveLoginCache(null, null, "google");
                ServerWeb.HttpSimpleAuthentication(ServerWeb.URl_QUICK_REGISTER, send, OnAuthentication);
            }
            else
            {
                UIManager.Instance.ShowMessage("Đăng nhập không thành công!");
                UIManager.Instance.closeWaitting();
            }
        });
    }

    /// <summary>
    /// Second login step, run once userInfo holds the server's access token: the LoginRequest
    /// carries the username, blank password and zone strings, and the token in its parameter
    /// object. The outcome arrives as a LOGIN or LOGIN_ERROR event in OnEventHandler.
    /// </summary>
    public void OnLoginRealtime()
    {
        Dictionary<string, object> loginParams = new Dictionary<string, object>();
        loginParams.Add("accessToken", Singleton<GameManager>.Instance.userInfo.accessToken);
        NetworkEngine.SendMessage(new LoginRequest(Singleton<GameManager>.Instance.userInfo.username, string.Empty, string.Empty, Utility.Convert.ToSFSObject(loginParams)));
        Utility.ShowDebugLog("Calling login realtime........");
        Utility.ShowDebugLog("Is connect:" + NetworkEngine.IsConnect);
    }
    
    /// <summary>
    /// Checks run in order: all four fields non-empty, matching passwords, then email format; the
    /// first failure shows a message and returns with no request. On success the credentials are
    /// cached as a normal login before sending, and OnRegisterResponse then continues as a login
    /// reply would.
    /// </summary>
    public void OnRegister(string username, string password, string repassword, string email)
    {
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(repassword) || string.IsNullOrEmpty(email))
        {
            UIManager.Instance.ShowMessage("Các trường dữ liệu không được để trống.");
            return;
        }
        if (!password.Equals(repassword))
        {
            UIManager.Instance.ShowMessage("Hai mật khẩu không trùng nhau. Vui lòng kiểm tra lại!");
            return;
        }
        if (!Utility.Input.IsEmail(email))
        {
            UIManager.Instance.ShowMessage("Email nhập không đúng");
            return;
        }
        Utility.ShowErrorLog(Singleton<GameManager>.Instance.myReferenName + " ReferenName");

        UIManager.Instance.showWaitting("Đang đăng ký", null);
        WWWForm send = new WWWForm();
        send.AddField("username", username);
        send.AddField("password", password);
        send.AddField("email", email);
        send.AddField("game", "IPLAY");
        send.AddField("cp", Singleton<GameManager>.Instance.sys_info.cp);
        send.AddField("platform", IPSetting.Instance.GetPlatform);
        send.AddField("devtoken", Singleton<GameManager>.Instance.deviceId);
        send.AddField("hash_devtoken", Utility.Convert.SHA256(Singleton<GameManager>.Instance.deviceId));
        this.hash.Clear();
        this.hash.Add("partner_referer", Singleton<GameManager>.Instance.myReferenName);
        send.AddField("custom", JSON.JsonEncode(this.hash));
        SaveLoginCache(username, password, "normal");
        this.passRegister = password;
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_REGISTER, send, OnRegisterResponse);
    }

    /// <summary>
    /// Binds to the first device id seen: with no stored dvId (PlayerPrefs returns an empty string
    /// for a missing key) the current id is saved and accepted; afterwards only that same id
    /// returns true.
    /// </summary>
    bool CheckDeviceId()
    {
        if (PlayerPrefs.GetString("dvId") == string.Empty)
        {
            PlayerPrefs.SetString("dvId", Singleton<GameManager>.Instance.deviceId);
            return true;
        }
        else
        {
            if (Singleton<GameManager>.Instance.deviceId == PlayerPrefs.GetString("dvId"))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Register success callback
    /// </summary>
    /// <param name="isDone">Is Done</param> 
    /// <param name="response">Response</param>
    /// <param name="json">Response Data</param>
    void OnRegisterResponse(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            // A reply that arrives without a status key runs neither branch.
            if (json.Contains(ServerWeb.STATUS))
            {
                // Status 1 is success; the data table becomes the new GameManager user info, which
                // OnLoginRealtime reads for username and access token.
                if (int.Parse(json[ServerWeb.STATUS].ToString()) == 1)
                {
                    Hashtable hashTable = json[ServerWeb.DATA] as Hashtable;
                    UserInfo userInfo = new UserInfo(hashTable);
                    Singleton<GameManager>.Instance.userInfo = userInfo;

                    // Logs in on the live socket now, or reconnects and lets the CONNECTION event
                    // start the login.
                    if (Singleton<NetworkEngine>.Instance.sfs.IsConnected)
                    {
                        OnLoginRealtime();
                    }
                    else
                    {
                        Singleton<NetworkEngine>.Instance.Reconnect();
                    }

                }
                else
                {
                    // Refusal: the server's message replaces the default text when present, and
                    // the cache is cleared so the refused account is not replayed at the next
                    // start.
                    UIManager.Instance.closeWaitting();
                    var sMsg  = "Không thành công";
                    if (json.Contains(ServerWeb.MSG))
                        sMsg = json[ServerWeb.MSG].ToString();
                    UIManager.Instance.ShowMessage(sMsg);
                    Utility.ShowDebugLog("Error authen:" + sMsg);
                    ClearCacheLogin();
                }
            }
        }
        else
        {
            // When isDone is false the cache is also cleared before the connection-failure
            // message.
            UIManager.Instance.closeWaitting();
            ClearCacheLogin();
            UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
        }
    }

    /// <summary>
    /// Authentication callback.
    /// </summary>
    /// <param name="isDone">Is Done.</param> 
    /// <param name="response">Response.</param>
    /// <param name="json">Response Data.</param>
    void OnAuthentication(bool isDone, WWW response, IDictionary json)
    {
        // Handled the same way as OnRegisterResponse; this is the callback for the password,
        // Facebook and Google requests.
        if (isDone)
        {
            if (json.Contains(ServerWeb.STATUS))
            {
                if (int.Parse(json[ServerWeb.STATUS].ToString()) == 1)
                {
                    Hashtable hashTable = json[ServerWeb.DATA] as Hashtable;
                    UserInfo userInfo = new UserInfo(hashTable);
                    Singleton<GameManager>.Instance.userInfo = userInfo;
                    Utility.ShowDebugLog(" ---- accesstoke received");

                    if (Singleton<NetworkEngine>.Instance.sfs.IsConnected)
                    {
                        OnLoginRealtime();
                    }
                    else
                    {
                        Singleton<NetworkEngine>.Instance.Reconnect();
                    }

                }
                else
                {
                    UIManager.Instance.closeWaitting();
                    var sMsg  = "Không thành công";
                    if (json.Contains(ServerWeb.MSG))
                        sMsg = json[ServerWeb.MSG].ToString();
                    UIManager.Instance.ShowMessage(sMsg );
                    Utility.ShowDebugLog("Error authen:" + sMsg);
                    ClearCacheLogin();
                }
            }
        }
        else
        {
            UIManager.Instance.closeWaitting();
            ClearCacheLogin();
            UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
        }
    }

    /// <summary>
    /// A successful CONNECTION, as after Reconnect, and a CONNECTION_RESUME both start the realtime
    /// login; a failed connection closes the wait dialog and shows an error.
    /// </summary>
    public void OnEventHandler(BaseEvent evt)
    {
        Utility.ShowDebugLog(" ----" + evt.ToString());
        if (evt.Type == SFSEvent.CONNECTION)
        {
            if ((bool)evt.Params["success"])
            {
                OnLoginRealtime();
            }
            else
            {
                UIManager.Instance.closeWaitting();
                UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
            }
        }

        if (evt.Type == SFSEvent.CONNECTION_RESUME)
        {
            OnLoginRealtime();
        }

        // LOGIN counts as success only when it carries a user; then the Hall scene loads, lag
        // monitoring starts and fromLogin is set on GameManager.
        if (evt.Type == SFSEvent.LOGIN)
        {
            if (evt.Params.Contains(SFSItem.USER))
            {
                UIManager.Instance.closeWaitting();
                User user = (User)evt.Params[SFSItem.USER];
                UserInfo userInfo = new UserInfo();
                userInfo.acc_id = user.Id;
                userInfo.username = user.Name;
                Singleton<GameManager>.Instance.LoadLevel(ESceneName.Hall);
                Singleton<NetworkEngine>.Instance.sfs.EnableLagMonitor(true);
                Singleton<GameManager>.Instance.fromLogin = true;

            }
            else
            {
                UIManager.Instance.closeWaitting();
                UIManager.Instance.ShowMessage("Đăng nhập không thành công!");
            }
        }
        // Shows the server's errorMessage text as given.
        if (evt.Type == SFSEvent.LOGIN_ERROR)
        {
            UIManager.Instance.closeWaitting();
            UIManager.Instance.ShowMessage((string)evt.Params["errorMessage"]);
        }
    }

    /// <summary>
    /// Loads the Hall scene on joining the zone, as the LOGIN branch also does.
    /// </summary>
    public void OnJoinZoom(Room room)
    {

        Singleton<GameManager>.Instance.LoadLevel(ESceneName.Hall);
    }

    /// <summary>
    /// Writes only non-empty arguments. A password login as "abc" followed by a Facebook login
    /// leaves "abc" and its encrypted password stored with type "facebook". The password is stored
    /// encrypted and decrypted again by LoginCache and LoginView.
    /// </summary>
    private void SaveLoginCache(string username, string password, string loginType)
    {
        if (!string.IsNullOrEmpty(username))
        {
            PlayerPrefs.SetString(Cache.SAVE_USERNAME, username);
        }

        if (!string.IsNullOrEmpty(password))
        {
            PlayerPrefs.SetString(Cache.SAVE_PASSWORD, Utility.Convert.Encrypt(password));
        }

        if (!string.IsNullOrEmpty(loginType))
        {
            PlayerPrefs.SetString(Cache.SAVE_LOGIN_TYPE, loginType);
        }
    }

    /// <summary>
    /// Removes all three keys, so LoginCache finds nothing to replay and LoginView starts with
    /// empty fields.
    /// </summary>
    private void ClearCacheLogin()
    {
        PlayerPrefs.DeleteKey(Cache.SAVE_LOGIN_TYPE);
        PlayerPrefs.DeleteKey(Cache.SAVE_USERNAME);
        PlayerPrefs.DeleteKey(Cache.SAVE_PASSWORD);
    }

    public void Dispose()
    {
    }
}
