using MVC.entrance.gate;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using UnityEngine;

/// <summary>
/// The realtime connection. Events are delivered in Update (sfs.ProcessEvents) to
/// GameManager.currentRoom, except the mini games' extension replies, which go to
/// MainMiniGameManager; a public message also goes to the chat as CHAT_NOTIFICATION_RECIVE.
/// </summary>
public class NetworkEngine : Singleton<NetworkEngine>
{
    /// <summary>
    /// Extension command of the game's requests; the server routes them by their "command".
    /// </summary>
    public const string EXTENSION_CMD = "Game";

    public SmartFox sfs;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        sfs = new SmartFox();
        foreach (string type in new[] { SFSEvent.CONNECTION, SFSEvent.CONNECTION_LOST, SFSEvent.LOGIN,
            SFSEvent.LOGIN_ERROR, SFSEvent.ROOM_JOIN, SFSEvent.ROOM_JOIN_ERROR, SFSEvent.USER_ENTER_ROOM,
            SFSEvent.USER_EXIT_ROOM, SFSEvent.PUBLIC_MESSAGE, SFSEvent.EXTENSION_RESPONSE })
        {
            sfs.AddEventListener(type, OnEvent);
        }
    }

    void Update()
    {
        sfs.ProcessEvents();
    }

    public static bool IsConnect
    {
        get { return Instance.sfs.IsConnected; }
    }

    /// <summary>
    /// Connects to the game server IPSetting names; CONNECTION then reaches currentRoom.
    /// </summary>
    public void Reconnect()
    {
        ApiServerModel server = IPSetting.Instance.server;
        sfs.Connect(server.host, int.Parse(server.port));
    }

    /// <summary>
    /// Drops the current connection and connects to another game server, which IPSetting keeps.
    /// </summary>
    public void Reconnect(ApiServerModel server)
    {
        IPSetting.Instance.server = server;
        sfs.Disconnect();
        Reconnect();
    }

    public static void SendMessage(IRequest request)
    {
        Instance.sfs.Send(request);
    }

    public static void SendExtentionRequest(RequestBase request)
    {
        SendMessage(new ExtensionRequest(EXTENSION_CMD, request.getSFSObject()));
    }

    public static void SendMiniGameExtensionRequest(string cmd, RequestBase request, Room room)
    {
        SendMessage(new ExtensionRequest(cmd, request.getSFSObject(), room));
    }

    private void OnEvent(BaseEvent evt)
    {
        if (evt.Type == SFSEvent.PUBLIC_MESSAGE)
        {
            User sender = (User)evt.Params[SFSItem.SENDER];
            Gate.instance.sendNotification(ChatMediator.CHAT_NOTIFICATION_RECIVE,
                new object[] { sender.Name, (string)evt.Params[SFSItem.MESSAGE] });
        }
        if (evt.Type == SFSEvent.EXTENSION_RESPONSE && IsMiniGame((string)evt.Params[SFSItem.CMD]))
        {
            ManagerSingleton<MainMiniGameManager>.Instance.OnEventHandler(evt);
        }
        else if (Singleton<GameManager>.Instance.currentRoom != null)
        {
            Singleton<GameManager>.Instance.currentRoom.OnEventHandler(evt);
        }
    }

    private static bool IsMiniGame(string cmd)
    {
        return cmd == EGame.TaiXiu.ToString() || cmd == EGame.MiniPoker.ToString() || cmd == EGame.Wheel.ToString();
    }
}
