using System.Collections;
using MVC.entrance.gate;
using UnityEngine;

/// <summary>
/// Mail through the web API. The inbox reply holds only the letters not handed out before, so
/// MessageView keeps the earlier ones in its PlayerPrefs cache; a letter's content is read from that
/// cache or from the last sent list.
/// </summary>
public class MessageManager : ManagerSingleton<MessageManager>
{
    /// <summary>Inbox rows by msgid (MessageItem), rebuilt by MessageView.</summary>
    public Hashtable listOnMessage = new Hashtable();
    /// <summary>The inbox letter waiting for the delete confirmation.</summary>
    public string deleteMsgId;
    private ArrayList sentMessages = new ArrayList();

    public void GetOnMessage()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_MAIL_INBOX, null, OnGetOnMessage, ServerWeb.UserParams());
    }

    /// <summary>
    /// A failed request still answers with no new mail, so the cached letters are shown.
    /// </summary>
    private void OnGetOnMessage(bool isDone, WWW response, IDictionary json)
    {
        if (!isDone)
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
        }
        ArrayList messages = isDone ? json[ServerWeb.DATA] as ArrayList : null;
        Gate.instance.sendNotification(MessageMediator.RESPONSE_ON_MESSAGE, messages);
    }

    public void GetSentMessage()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_MAIL_SENT, null, OnGetSentMessage, ServerWeb.UserParams());
    }

    private void OnGetSentMessage(bool isDone, WWW response, IDictionary json)
    {
        if (isDone)
        {
            ArrayList messages = json[ServerWeb.DATA] as ArrayList;
            if (messages != null)
            {
                sentMessages = messages;
            }
            Gate.instance.sendNotification(MessageMediator.RESPONSE_OUT_MESSAGE, messages);
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
        }
    }

    public void SendMessage(string to, string subject, string content)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", GameManager.Instance.userInfo.username);
        form.AddField("accesstoken", GameManager.Instance.userInfo.accessToken);
        form.AddField("to", to);
        form.AddField("subject", subject);
        form.AddField("content", content);
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_MAIL_SEND, form, (isDone, response, json) =>
        {
            bool sent = isDone && int.Parse(json[ServerWeb.STATUS].ToString()) == 1;
            Gate.instance.sendNotification(MessageMediator.RESPONSE_SEND_MESSAGE, sent);
        });
    }

    /// <summary>
    /// Fills the letter's content from the inbox cache or the sent list and hands it back.
    /// </summary>
    public void GetDetailMessage(MessageModel model)
    {
        string cache = PlayerPrefs.GetString(Fields.Cache.ONGOING_MESSAGE + GameManager.Instance.userInfo.username, string.Empty);
        Hashtable letter = FindLetter(JSON.JsonDecode(cache) as ArrayList, model.msgid) ?? FindLetter(sentMessages, model.msgid);
        if (letter != null && letter["content"] != null)
        {
            model.content = letter["content"].ToString();
        }
        Gate.instance.sendNotification(MessageMediator.RESPONSE_DETAIL_MESSAGE, model);
    }

    private Hashtable FindLetter(ArrayList letters, string msgid)
    {
        if (letters != null)
        {
            foreach (Hashtable letter in letters)
            {
                if (letter["msgid"] != null && msgid.Equals(letter["msgid"].ToString()))
                {
                    return letter;
                }
            }
        }
        return null;
    }
}
