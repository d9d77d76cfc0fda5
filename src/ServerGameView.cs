using System;
using System.Collections;
using MVC.entrance.gate;
using UnityEngine;

/// <summary>
/// The server list window (ui_server_list, opened by the hall's server button): one ServerGameItem
/// per game server, the one in use marked. A server that is not open gets an item without data,
/// which answers its busy message.
/// </summary>
public class ServerGameView : PopupBase
{
    public GameObject serverItemPrefab;
    public Transform gridServer;

    public override string uiName
    {
        get { return "ui_server_list"; }
    }

    void Awake()
    {
        Gate.instance.registerMediator(new ServerGameMediator(this));
    }

    public override void Start()
    {
        base.Start();
        Gate.instance.sendNotification(ServerGameMediator.GET_SERVER_LIST);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Gate.instance.removeMediator(ServerGameMediator.NAME_MEDIATOR);
    }

    /// <summary>
    /// Each entry: name, host, port and status (1 open).
    /// </summary>
    public void SetServerList(ArrayList servers)
    {
        for (int i = gridServer.childCount - 1; i >= 0; i--)
        {
            Destroy(gridServer.GetChild(i).gameObject);
        }
        ApiServerModel current = IPSetting.Instance.server;
        foreach (Hashtable item in servers)
        {
            GameObject go = Instantiate(serverItemPrefab);
            ServerGameItem serverItem = go.GetComponent<ServerGameItem>();
            if (Convert.ToInt32(item["status"]) == 1)
            {
                ServerGameModel model = new ServerGameModel();
                model.serverName = item["name"].ToString();
                model.server = new ApiServerModel() { host = item["host"].ToString(), port = item["port"].ToString() };
                model.isCurrent = model.server.getAddress().Equals(current.getAddress());
                serverItem.SetData(model);
            }
            else
            {
                serverItem.txtName.text = item["name"].ToString();
            }
            go.transform.SetParent(gridServer);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
