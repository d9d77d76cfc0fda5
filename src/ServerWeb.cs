using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// The web API: every path is the API base (IPSetting.api) joined to the constant's name in
/// lower case; every reply is {status, msg, data}. Replies are handled in coroutines, so the
/// callbacks run on the main thread, inside a frame.
/// </summary>
public static class ServerWeb
{
    public const string DATA = "data";
    public const string STATUS = "status";
    public const string MSG = "msg";

    public static string URL_LOGIN { get { return Url("login"); } }
    public static string URL_REGISTER { get { return Url("register"); } }
    public static string URl_QUICK_REGISTER { get { return Url("quick_register"); } }
    public static string URL_PUSH_REGISTRATION_ID { get { return Url("push_registration_id"); } }
    public static string URL_EVENT { get { return Url("event"); } }
    public static string URL_GET_NEW_EVENT { get { return Url("get_new_event"); } }
    public static string URL_HELP { get { return Url("help"); } }
    public static string URL_SEND_FIELDBACK { get { return Url("send_fieldback"); } }
    public static string URL_LIST_MOBILE_CARD { get { return Url("list_mobile_card"); } }
    public static string URL_MOBILE_CARD { get { return Url("mobile_card"); } }
    public static string URL_LIST_ITEM_INFO { get { return Url("list_item_info"); } }
    public static string URL_EXCHANGE_HISTORY { get { return Url("exchange_history"); } }
    public static string URL_TRANSFER { get { return Url("transfer"); } }
    public static string URL_GET_MONEY_EXCHANGE_RATE { get { return Url("get_money_exchange_rate"); } }
    public static string URL_MONEY_EXCHANGE { get { return Url("money_exchange"); } }
    public static string URL_GET_PAYMENT_METHOD_LIST { get { return Url("get_payment_method_list"); } }
    public static string URL_GET_CARD_TYPE { get { return Url("get_card_type"); } }
    public static string URL_CARD_CHARGING { get { return Url("card_charging"); } }
    public static string URL_GET_SMS_TYPE { get { return Url("get_sms_type"); } }
    public static string URL_GET_IAP_PRODUCT { get { return Url("get_iap_product"); } }
    public static string URL_GOOGLE_VERIFY_BILLING { get { return Url("google_verify_billing"); } }
    public static string URL_GET_TOP_RICHEST { get { return Url("get_top_richest"); } }
    public static string URL_GET_TOP_LEVEL_MONTH { get { return Url("get_top_level_month"); } }
    public static string URL_GET_TOP_LEVEL_WEEK { get { return Url("get_top_level_week"); } }
    public static string URL_MAIL_INBOX { get { return Url("mail_inbox"); } }
    public static string URL_MAIL_SENT { get { return Url("mail_sent"); } }
    public static string URL_MAIL_SEND { get { return Url("mail_send"); } }
    public static string URL_BUDDY_LIST { get { return Url("buddy_list"); } }
    public static string URL_BUDDY_REQUESTS { get { return Url("buddy_requests"); } }
    public static string URL_BUDDY_ADD { get { return Url("buddy_add"); } }
    public static string URL_BANNER { get { return Url("banner"); } }
    public static string URL_SERVER_LIST { get { return Url("server_list"); } }

    /// <summary>
    /// The query of the signed-in user's own lists: user name and access token.
    /// </summary>
    public static Hashtable UserParams()
    {
        Hashtable hash = new Hashtable();
        hash.Add("username", GameManager.Instance.userInfo.username);
        hash.Add("accesstoken", GameManager.Instance.userInfo.accessToken);
        return hash;
    }

    private static string Url(string path)
    {
        return "http://" + IPSetting.Instance.api.getAddress() + "/" + path;
    }

    /// <summary>
    /// POSTs the form; without a form, GETs with the Hashtable in args[0] as the query. The callback
    /// (may be null) gets isDone false, and an empty json, when the request fails or the reply is
    /// not a JSON object.
    /// </summary>
    public static void HttpSimpleAuthentication(string url, WWWForm form, CallBackResponse callback, params object[] args)
    {
        if (form == null && args != null && args.Length > 0 && args[0] is Hashtable)
        {
            Hashtable query = (Hashtable)args[0];
            if (query.Count > 0)
            {
                url += "?" + string.Join("&", query.Keys.Cast<object>().Select(key =>
                    Uri.EscapeDataString(key.ToString()) + "=" + Uri.EscapeDataString(Convert.ToString(query[key]))));
            }
        }
        WWW www = form == null ? new WWW(url) : new WWW(url, form);
        Singleton<NetworkEngine>.Instance.StartCoroutine(Answer(www, callback));
    }

    private static IEnumerator Answer(WWW www, CallBackResponse callback)
    {
        yield return www;
        IDictionary json = string.IsNullOrEmpty(www.error) ? JSON.JsonDecode(www.text) as IDictionary : null;
        if (json == null)
        {
            Utility.ShowErrorLog("Web API " + www.url + ": " + (www.error ?? "unreadable reply"));
        }
        if (callback != null)
        {
            callback(json != null, www, json ?? new Hashtable());
        }
    }

    /// <summary>
    /// Downloads a picture; the callback gets the default texture when the download fails.
    /// </summary>
    public static void GetImageFromUrl(string url, Texture defaultTexture, Action<Texture> callback)
    {
        Singleton<NetworkEngine>.Instance.StartCoroutine(Image(new WWW(url), defaultTexture, callback));
    }

    private static IEnumerator Image(WWW www, Texture defaultTexture, Action<Texture> callback)
    {
        yield return www;
        callback(string.IsNullOrEmpty(www.error) ? www.texture : defaultTexture);
    }
}
