/*
 * Performs the exchange screen's web requests through ServerWeb and hands the results back over
 * the Gate: the card list as 252, the item list as 256 and history pages as 258, which
 * GiftMediator forwards to GiftView. The card exchange request instead shows its result directly
 * in a message. Failed list requests show a generic retry message, while a successful reply
 * without a data key is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftManager : ManagerSingleton<GiftManager>
{
    public void GetListCard()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_LIST_MOBILE_CARD, null, OnGetListMobileCard, null);
    }

    private void OnGetListMobileCard(bool isDone, WWW response, IDictionary json)
    {
        if(isDone)
        {
            if(json.Contains(ServerWeb.DATA))
            {
                ArrayList array = json[ServerWeb.DATA] as ArrayList;
                MVC.entrance.gate.Gate.instance.sendNotification(252u, array);
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
        }
    }

    public void GetListItem()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_LIST_ITEM_INFO, null, OnGetListItem, null);
    }

    private void OnGetListItem(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            if (json.Contains(ServerWeb.DATA))
            {
                ArrayList array = json[ServerWeb.DATA] as ArrayList;
                MVC.entrance.gate.Gate.instance.sendNotification(256u, array);
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
        }
    }

    /// <summary>
    /// Posts the exchange with the player's username and access token, the card type and amount
    /// chosen in the confirm dialog, and the system cp value. The waiting overlay stays up until
    /// OnGetMobileCard closes it.
    /// </summary>
    public void GetMobileCard(string card_type, string amount)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", GameManager.Instance.userInfo.username);
        form.AddField("card_type", card_type);
        form.AddField("amount", amount);
        form.AddField("accesstoken", GameManager.Instance.userInfo.accessToken);
        form.AddField("cp", GameManager.Instance.sys_info.cp);
        UIManager.Instance.showWaitting();
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_MOBILE_CARD, form, OnGetMobileCard);
    }

    /// <summary>
    /// The waiting overlay is closed before any check, so it goes away on every outcome; a failed
    /// request shows nothing else.
    /// </summary>
    private void OnGetMobileCard(bool isDone, WWW response, IDictionary json)
    {
        Utility.ShowDebugLog(json.ToString());
        UIManager.Instance.closeWaitting();
        if (isDone)
        {
            if (json.Contains(ServerWeb.DATA))
            {
                // A hashtable under data means a card was issued; any other value falls back to
                // the server's message text.
                Hashtable hash = json[ServerWeb.DATA] as Hashtable;
                if (hash != null)
                {
                    MobileCardModel cardModel = new MobileCardModel();
                    cardModel.card_id = hash["card_id"].ToString();
                    cardModel.pin = hash["card_pin"].ToString();
                    cardModel.seri = hash["card_serial"].ToString();
                    cardModel.type = hash["card_type"].ToString();
                    cardModel.expiredate = Utility.Convert.StringToTime(hash["card_expiredate"].ToString(), "vi-VN");
                    string s = string.Empty;
                    // Status confirm_success gets the success text, and any other status gets the
                    // pending-confirmation text. Either way the card type, pin and serial are
                    // shown.
                    if("confirm_success".Equals(hash["status"].ToString()))
                    {
                        s = "Bạn đã đổi thẻ thành công!\n";
                    }
                    else
                    {
                        s = "Bạn đã đổi thẻ nhiều lần trong ngày. Hãy đợi xác nhận từ Admin!\n";
                    }
                    UIManager.Instance.ShowMessage(s +"Loại thẻ cào: " + cardModel.type + "\nPin: " + cardModel.pin + "\nSerial: " + cardModel.seri);
                }
                else
                {
                    UIManager.Instance.ShowMessage(json[ServerWeb.MSG].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Unlike GetMobileCard, the credentials and page number go in a Hashtable as the last argument
    /// instead of in a form.
    /// </summary>
    public void GetExchangeHistory(int page)
    {
        Hashtable hash = new Hashtable();
        hash.Add("username", GameManager.Instance.userInfo.username);
        hash.Add("accesstoken", GameManager.Instance.userInfo.accessToken);
        hash.Add("page", page);
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_EXCHANGE_HISTORY, null, OnGetExchangeHistory, hash);
    }

    private void OnGetExchangeHistory(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            if (json.Contains(ServerWeb.DATA))
            {
                // A data value that is not an ArrayList is forwarded as null, which
                // GiftView.SetHistory treats like an empty page and stops further paging.
                ArrayList array = json[ServerWeb.DATA] as ArrayList;
                MVC.entrance.gate.Gate.instance.sendNotification(258u, array);
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
        }
    }
}
