using System.Collections;
using MVC.entrance.gate;
using UnityEngine;

/// <summary>
/// The game servers from the web API, and the move to another one: the connection is dropped and
/// made to the chosen server, where LoginManager logs in again with the access token and loads the
/// hall.
/// </summary>
public class ServerGameManager : ManagerSingleton<ServerGameManager>
{
    public void GetServerList()
    {
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_SERVER_LIST, null, OnGetServerList, null);
    }

    private void OnGetServerList(bool isDone, WWW response, IDictionary json)
    {
        if (isDone && json.Contains(ServerWeb.DATA))
        {
            Gate.instance.sendNotification(ServerGameMediator.RESPONSE_SERVER_LIST, json[ServerWeb.DATA] as ArrayList);
        }
        else
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra. Vui lòng thử lại sau!");
        }
    }

    /// <summary>
    /// The Tai Xiu window belongs to the old connection's room, so it is closed; the hall opens it
    /// again after the log-in. The hall is left now: its OnDestroy clears fromLogin, which would
    /// otherwise undo LoginManager's setting when the log-in reloads the hall.
    /// </summary>
    public void SelectServer(ServerGameModel model)
    {
        UIManager.Instance.closeWindow("ui_MiniGame_TaiXiu", true);
        Object.Destroy(Object.FindObjectOfType<HallView>().gameObject);
        UIManager.Instance.showWaitting("Đang đăng nhập", null);
        GameManager.Instance.currentRoom = ManagerSingleton<LoginManager>.Instance;
        NetworkEngine.Instance.Reconnect(model.server);
    }
}
