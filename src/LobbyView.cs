/*
 * Runs the Lobby scene as both a view and the IRoom that receives realtime events. Awake registers
 * the mediator, makes this view currentRoom and asks for the lobby data. Each extension reply is
 * read as a LobbyModel and dispatched on its command byte. Create, quick play and join set the
 * joining flag, and only a ROOM_JOIN arriving while it is set switches the screen from the room
 * list to the room panel. Leaving clears GameManager.room and asks for the lobby data again.
 */
using System.Collections.Generic;
using MVC.entrance.gate;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Lobby scene: the rooms of the game chosen in the hall (GameManager.hallScenceSelect), create
/// room, advance search, quick play, and, once in a room, its players in the seats, the chat,
/// invite and leave. While the scene is up it is GameManager.currentRoom, so the realtime replies
/// come here.
/// </summary>
public class LobbyView : MonoBehaviour, IRoom
{
    /// <summary>
    /// The same command byte goes out in the request and comes back in the reply, and
    /// OnEventHandler switches on it.
    /// </summary>
    private const byte REQ_LOBBY_DATA = 10;
    private const byte REQ_QUICK_GAME = 11;
    private const byte REQ_USER_LOBBY = 12;
    private const byte REQ_CREATE_ROOM = 21;
    private const byte REQ_JOIN_ROOM = 31;

    public Button btnBack, btnCreate, btnSearch, btnQuickPlay;
    public GameObject panelRooms;
    public Transform gridRooms;
    /// <summary>Row template: a Button with a child Text.</summary>
    public GameObject roomItem;

    public GameObject panelRoom;
    public Text txtRoomName;
    public PlayerViewBase[] seats;
    public ChatView chat;
    public Button btnChat, btnInvite, btnLeave;

    /// <summary>
    /// The full list from the last lobby data reply; the advance search filters this list and
    /// leaves it unchanged.
    /// </summary>
    public List<LobbyRoomModel> rooms = new List<LobbyRoomModel>();
    // Set while a create/quick/join request waits for its ROOM_JOIN.
    private bool joining;

    /// <summary>
    /// A new list on every read, holding only the seats that have a player, in seat order.
    /// </summary>
    public List<IPlayer> playersInRoom
    {
        get
        {
            List<IPlayer> players = new List<IPlayer>();
            foreach (PlayerViewBase seat in seats)
            {
                if (seat.player != null)
                    players.Add(seat.player);
            }
            return players;
        }
    }

    void Awake()
    {
        Gate.instance.registerMediator(new LobbyMediator(this));
        // Once this view is currentRoom, the extension replies and room events come to
        // OnEventHandler.
        Singleton<GameManager>.Instance.currentRoom = this;
        chat.player_views = seats;
        panelRoom.SetActive(false);
        panelRooms.SetActive(true);
        GetLobbyData();
        // The lobby's own timeout replaces the indicator's: with no answer in 10 s, Loading sends
        // CHOOSE_MONEY_TABLE_RELOAD_PAGE and the data is asked again.
        Singleton<Loading>.Instance.StopAllCoroutines();
        Singleton<Loading>.Instance.CloseLoadingChonBan();
    }

    void Start()
    {
        btnBack.onClick.AddListener(() => { OnBack(); });
        btnCreate.onClick.AddListener(() => { UIManager.Instance.openWindow(UIName.UI_CREATE_ROOM); });
        btnSearch.onClick.AddListener(() => { UIManager.Instance.openWindow("ui_search_room"); });
        btnQuickPlay.onClick.AddListener(() => { Join(new QuickGameRequest()); });
        btnChat.onClick.AddListener(() => { chat.gameObject.SetActive(true); });
        btnInvite.onClick.AddListener(() => { NetworkEngine.SendExtentionRequest(new GetUserLobby()); });
        btnLeave.onClick.AddListener(() => { LeaveRoom(); });
    }

    void OnDestroy()
    {
        Gate.instance.removeMediator(LobbyMediator.NAME_MEDIATOR);
    }

    /// <summary>Asks for the chosen game's bets, player counts and rooms.</summary>
    public void GetLobbyData()
    {
        UIManager.Instance.showWaitting();
        // The waiting indicator closes when command 10 returns, whether it carries data or a
        // refusal message.
        NetworkEngine.SendExtentionRequest(new CommandRequest(REQ_LOBBY_DATA, Singleton<GameManager>.Instance.hallScenceSelect.gameId));
    }

    public void CreateRoom(CreateRoomRequest request)
    {
        // LobbyCreateView shows the waiting indicator itself.
        joining = true;
        NetworkEngine.SendExtentionRequest(request);
    }

    public void ShowRooms(List<LobbyRoomModel> list)
    {
        // Destroy takes effect at the end of the frame, so childCount and the indices stay stable
        // during this loop.
        for (int i = 0; i < gridRooms.childCount; i++)
        {
            Destroy(gridRooms.GetChild(i).gameObject);
        }
        foreach (LobbyRoomModel room in list)
        {
            GameObject obj = Instantiate(roomItem);
            obj.SetActive(true);
            obj.transform.SetParent(gridRooms);
            obj.transform.localScale = Vector3.one;
            obj.name = "Room" + room.id;
            obj.GetComponentInChildren<Text>(true).text = room.name + "  " + Utility.Convert.Chip(room.bet) + "  " + room.players + "/" + room.maxPlayers;
            // Each listener captures that iteration's room and joins it with an empty password.
            obj.GetComponent<Button>().onClick.AddListener(() =>
            {
                Join(new SendJoinRoom(room.gameId, room.id, string.Empty));
            });
        }
    }

    void Join(RequestBase request)
    {
        joining = true;
        UIManager.Instance.showWaitting();
        NetworkEngine.SendExtentionRequest(request);
    }

    void OnBack()
    {
        // A joined room is left first, so the server is not kept holding the seat when the hall
        // loads.
        if (Singleton<GameManager>.Instance.room != null)
            ExitRoom();
        Singleton<GameManager>.Instance.LoadLevel(ESceneName.Hall);
    }

    void ExitRoom()
    {
        NetworkEngine.SendMessage(new Sfs2X.Requests.LeaveRoomRequest(Singleton<GameManager>.Instance.room));
        // Clearing room stops the USER_ENTER_ROOM and USER_EXIT_ROOM branch from refreshing seats.
        Singleton<GameManager>.Instance.room = null;
    }

    void LeaveRoom()
    {
        ExitRoom();
        chat.Close();
        panelRoom.SetActive(false);
        panelRooms.SetActive(true);
        GetLobbyData();
    }

    void ShowLobbyData(LobbyModel model)
    {
        // The last element of maxPlayers is used as the largest player count.
        ManagerSingleton<LobbyCreateMangager>.Instance.SetData(model.bets, model.maxPlayers[model.maxPlayers.Length - 1], model.gameId);
        // The largest stake the balance covers; AdvanceSearchView offers no higher one for game 1.
        long maxBet = 0;
        // Example: bets {1000, 5000, 10000} with money 7000 give maxBet 5000; money below every
        // bet leaves 0.
        foreach (long bet in model.bets)
        {
            if (bet <= Singleton<GameManager>.Instance.userInfo.money && bet > maxBet)
                maxBet = bet;
        }
        Singleton<GameManager>.Instance.checkViewItemLobby = maxBet;
        rooms = new List<LobbyRoomModel>(model.rooms);
        ShowRooms(rooms);
    }

    void ShowRoom()
    {
        panelRooms.SetActive(false);
        panelRoom.SetActive(true);
        txtRoomName.text = Singleton<GameManager>.Instance.room.Name;
        ShowPlayers();
    }

    void ShowPlayers()
    {
        List<User> users = Singleton<GameManager>.Instance.room.UserList;
        for (int i = 0; i < seats.Length; i++)
        {
            // Seat i shows user i of the room's UserList; seats past the user count are emptied
            // with null, and users beyond the seat count get no seat.
            seats[i].SetPlayer(i < users.Count ? new PlayerModel() { userName = users[i].Name } : null);
        }
    }

    public void OnEventHandler(BaseEvent evt)
    {
        if (evt.Type == SFSEvent.EXTENSION_RESPONSE)
        {
            LobbyModel model = SFSDataModelFactory.CreateDataModel<LobbyModel>((SFSObject)evt.Params["params"]);
            switch (model.command)
            {
                case REQ_LOBBY_DATA:
                    UIManager.Instance.closeWaitting();
                    // A reply with no bets is a refusal, and msg is shown in its place.
                    if (model.bets == null)
                        UIManager.Instance.ShowMessage(model.msg);
                    else
                        ShowLobbyData(model);
                    break;
                case REQ_USER_LOBBY:
                    // The user list is stored before the window opens, because InviteView asks for
                    // it during its Awake.
                    ManagerSingleton<InviteManager>.Instance.SetData(model.users);
                    UIManager.Instance.openWindow(InviteView.UI_INVITE);
                    break;
                case REQ_QUICK_GAME:
                case REQ_CREATE_ROOM:
                case REQ_JOIN_ROOM:
                    // Success comes with the ROOM_JOIN; a refusal only here.
                    if (!model.success)
                    {
                        joining = false;
                        UIManager.Instance.closeWaitting();
                        UIManager.Instance.ShowMessage(model.msg);
                    }
                    break;
            }
        }
        else if (evt.Type == SFSEvent.ROOM_JOIN && joining)
        {
            joining = false;
            Singleton<GameManager>.Instance.room = (Room)evt.Params["room"];
            UIManager.Instance.closeWaitting();
            ShowRoom();
        }
        else if (evt.Type == SFSEvent.ROOM_JOIN_ERROR)
        {
            // A join error clears joining whether or not a request was waiting.
            joining = false;
            UIManager.Instance.closeWaitting();
            UIManager.Instance.ShowMessage((string)evt.Params["errorMessage"]);
        }
        else if ((evt.Type == SFSEvent.USER_ENTER_ROOM || evt.Type == SFSEvent.USER_EXIT_ROOM)
            && Singleton<GameManager>.Instance.room != null && (Room)evt.Params["room"] == Singleton<GameManager>.Instance.room)
        {
            ShowPlayers();
        }
    }

    public void OnJoinZoom(Room room)
    {
    }
}
