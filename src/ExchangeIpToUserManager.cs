/*
 * Sends the balance-transfer web requests and turns their replies into notifications. GetFee posts
 * the user's credentials to the transfer URL and, on a reply with status "1", broadcasts the
 * parsed fee as HANDLE_GET_FEE. SendExchangeIpToUser posts the transfer form and broadcasts
 * HANDLE_EXCHANGE_USER on success. A request that does not complete shows a generic retry message.
 */
using UnityEngine;
using System.Collections;
using MVC.entrance.gate;
using System.Collections.Generic;

public class ExchangeIpToUserManager : ManagerSingleton<ExchangeIpToUserManager>
{
    #region Public Methods

    public void GetFee()
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Add("username", Singleton<GameManager>.Instance.userInfo.username);
        hashTable.Add("accesstoken", Singleton<GameManager>.Instance.userInfo.accessToken);
        // The credentials travel in the extra parameter array rather than in a form; the form
        // argument is null.
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_TRANSFER, null, OnHandlerGetFee, new object[] { hashTable });
    }

    void OnHandlerGetFee(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            // A completed reply with any other status, or with no status at all, is dropped
            // without a message.
            if ((json.Contains(ServerWeb.STATUS)) && (json[ServerWeb.STATUS].ToString() == "1"))
            {
                Hashtable data = json[ServerWeb.DATA] as Hashtable;
                // The fee arrives as text in DATA["fee"] and is parsed to a float fraction, which
                // ShowFee later shows as a percentage.
                float fee = float.Parse(data["fee"].ToString());
                Gate.instance.sendNotification(ServletRequestFee.HANDLE_GET_FEE, fee);
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra vui lòng thử lại!");
        }
    }

    public void SendExchangeIpToUser(long IP, string username, string reason, float fee, string currency)
    {
        WWWForm data = new WWWForm();
        data.AddField("from_user", Singleton<GameManager>.Instance.userInfo.username);
        data.AddField("accesstoken", Singleton<GameManager>.Instance.userInfo.accessToken);

        data.AddField("to_user", username);
        data.AddField("note", reason);
        data.AddField("amount", IP.ToString());
        data.AddField("fee", fee.ToString());
        data.AddField("currency", currency);

        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_TRANSFER, data, OnHandlerTranfer);
    }
    #endregion

    void OnHandlerTranfer(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            if ((json.Contains(ServerWeb.STATUS)) && (json[ServerWeb.STATUS].ToString() == "1"))
            {
                Gate.instance.sendNotification(ServletRequestFee.HANDLE_EXCHANGE_USER);
            }
            // The server's message is shown for every completed reply, whether it reports success
            // or not.
            UIManager.Instance.ShowMessage(json[ServerWeb.MSG].ToString());
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra vui lòng thử lại!");
        }
    }
}
