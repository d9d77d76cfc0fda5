/*
 * Sends the two web requests behind the XU exchange form and reports their results as
 * notifications. GetRate fetches the exchange rate and broadcasts it as HANDLE_GET_TYLE_IP_TO_XU.
 * SendExchangeIpToXu posts an IP-to-XU exchange for the given amount and broadcasts
 * HANDLE_EXCHANGE_XU once the server answers. A request that does not complete shows a generic
 * retry message.
 */
using UnityEngine;
using System.Collections;
using MVC.entrance.gate;
using System.Collections.Generic;

public class ExchangeIpToXuManager : ManagerSingleton<ExchangeIpToXuManager>
{
    #region Public Methods

    public void GetRate()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_GET_MONEY_EXCHANGE_RATE, null, OnHandlerRate, null);
    }

    void OnHandlerRate(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            // Only a reply with STATUS 1 carries the rate in DATA's "ip_to_xu".
            if (json.Contains(ServerWeb.STATUS) && int.Parse(json[ServerWeb.STATUS].ToString()) == 1)
            {
                Hashtable data = json[ServerWeb.DATA] as Hashtable;
                // Parsed with float.Parse; the view multiplies each slider amount by this rate.
                float rate = float.Parse(data["ip_to_xu"].ToString());
                Gate.instance.sendNotification(ServletRequestFee.HANDLE_GET_TYLE_IP_TO_XU, rate);
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra vui lòng thử lại!");
        }
    }

    public void SendExchangeIpToXu(long IP)
    {
        WWWForm data = new WWWForm();
        data.AddField("username", Singleton<GameManager>.Instance.userInfo.username);
        data.AddField("accesstoken", Singleton<GameManager>.Instance.userInfo.accessToken);
        data.AddField("currency_from", "IP");
        data.AddField("currency_to", "XU");
        data.AddField("amount", IP.ToString());

        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_MONEY_EXCHANGE, data, OnHandlerExchange);
    }
    #endregion

    void OnHandlerExchange(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            // Any completed reply that carries a status, whatever its value, shows the server
            // message and triggers the form refresh.
            if ((json.Contains(ServerWeb.STATUS)))
            {
                UIManager.Instance.ShowMessage(json[ServerWeb.MSG].ToString());
                Gate.instance.sendNotification(ServletRequestFee.HANDLE_EXCHANGE_XU);
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra vui lòng thử lại!");
        }
    }
}
