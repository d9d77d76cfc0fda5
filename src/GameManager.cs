using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.releaseCollection.gate;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's state across scenes: the user, the device, the hall's data and feature flags, the
/// room being played and the room (IRoom) that gets the realtime events.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public UserInfo userInfo = new UserInfo();
    public string deviceId;
    /// <summary>
    /// Push registration token of the device; empty while the device has none.
    /// </summary>
    public string deviceToken = string.Empty;
    public SysInfo sys_info = new SysInfo();
    public string myReferenName = string.Empty;
    public string carrerName = string.Empty;

    /// <summary>
    /// Feature string from the hall: two characters a code, game ids or feature codes
    /// (HallView.HienEF). The flags below are true while their feature is off.
    /// </summary>
    public string lstEF = string.Empty;
    public bool adps, arms, adt, at, aitx, ammg, agc, asoi, alm, ahe;
    public bool isShowW;
    public List<int> lstOpenGameID = new List<int>();

    public List<HallRoomModel> hallRooms = new List<HallRoomModel>();
    public List<HallRoomModel> lstMiniGame = new List<HallRoomModel>();
    public HallRoomModel hallScenceSelect;
    public ContactModel contact;
    public Banner banner = new Banner();
    public bool fromLogin;
    public bool isReceiveEvent;
    public long checkViewItemLobby;

    public Room room;
    public IRoom currentRoom;
    public TYPEGAME GAME = TYPEGAME.NONE;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        deviceId = SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Runs once, after the first scene's Awakes: the log-in screen's mediator is registered then.
    /// </summary>
    void Start()
    {
        ManagerSingleton<RechargeManager>.Instance.Init();
        Gate.instance.sendNotification(InstanceNotification.PUSH_REG_ID);
    }

    /// <summary>
    /// The hall room takes the realtime events from the hall on; the scene loads at the end of
    /// the frame.
    /// </summary>
    public void LoadLevel(ESceneName scene)
    {
        if (scene == ESceneName.Hall)
        {
            currentRoom = ManagerSingleton<HallRoom>.Instance;
        }
        SceneManager.LoadScene(scene.ToString());
    }
}
