using System.Collections;
using MVC.entrance.gate;
using UnityEngine;

/// <summary>
/// Friends through the web API: the friend list, the requests received, and a request to a user
/// (which accepts when that user asked first).
/// </summary>
public class BuddyManager : ManagerSingleton<BuddyManager>
{
    public void GetFriend()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_BUDDY_LIST, null, (isDone, response, json) =>
        {
            OnGetList(isDone, json, BuddyMediator.RESPONSE_FRIEND);
        }, ServerWeb.UserParams());
    }

    public void GetRequestFriend()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_BUDDY_REQUESTS, null, (isDone, response, json) =>
        {
            OnGetList(isDone, json, BuddyMediator.RESPONSE_REQUEST_FRIEND);
        }, ServerWeb.UserParams());
    }

    /// <summary>
    /// A list comes back as notifyId (a failed status gives null, an empty list).
    /// </summary>
    private void OnGetList(bool isDone, IDictionary json, uint notifyId)
    {
        if (isDone)
        {
            Gate.instance.sendNotification(notifyId, json[ServerWeb.DATA] as ArrayList);
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
        }
    }

    /// <summary>
    /// onAdded runs once the server answers status 1.
    /// </summary>
    public void AddFriend(string buddy, System.Action onAdded = null)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", GameManager.Instance.userInfo.username);
        form.AddField("accesstoken", GameManager.Instance.userInfo.accessToken);
        form.AddField("buddy", buddy);
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_BUDDY_ADD, form, (isDone, response, json) =>
        {
            UIManager.Instance.ShowMessage(isDone ? json[ServerWeb.MSG].ToString() : "Có lỗi xảy ra. Vui lòng thử lại sau!");
            if (isDone && json[ServerWeb.STATUS].ToString() == "1" && onAdded != null)
                onAdded();
        });
    }
}
