/*
 * Shows the create-room popup and turns its inputs into a SEND_CREATE_ROOM notification. Awake
 * registers the mediator and then requests the lobby data; the reply fills the bet slider and the
 * player-count dropdown through ShowData. The slider picks an index into the bet list, and the
 * dropdown index plus two gives the player limit. Creating a room closes the popup and shows the
 * waiting indicator.
 */
using UnityEngine;
using MVC.entrance.gate;
using UnityEngine.UI;
using System;
using MVC.interfaces;

public class LobbyCreateView : PopupBase
{
    #region Object Variables 
    public Button btnCreate;
    public Button btnExit;
    public InputField txtName;
    public InputField txtPass;
    public InputField txtBet;
    public Slider sliderBet;
    public Dropdown drdMaxUser;

    long[] lstBet;
    int maxUser;

    public ToggleGroup kieuChoi;
    public Toggle TgChuong;
    #endregion

    public override string uiName
    {
        get
        {
            return UIName.UI_CREATE_ROOM;
        }
    }

    #region Unity Methods

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
        Gate.instance.registerMediator(new LobbyCreateMediator(this));
        // The LobbyCreateMediator registered on the line above handles GET_LOBBY_DATA, so the
        // order of these two calls matters. If no bet list is stored, nothing comes back and the
        // form stays unfilled.
        Gate.instance.sendNotification(LobbyMediator.GET_LOBBY_DATA);        
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // 31 is the default id of the LobbyCreateMediator registered in Awake.
        Gate.instance.removeMediator(31);
    }

    void Start()
    {
        btnCreate.onClick.AddListener(() => { OnCreateRoom(); });
        btnExit.onClick.AddListener(() => { Close(); });
        sliderBet.onValueChanged.AddListener(OnSliderChange);
    }

    /// <summary>
    /// Adds one option per player count, from "2" up to maxUser: maxUser 4 gives "2", "3" and "4".
    /// Option index i therefore means i + 2 players, which OnCreateRoom relies on.
    /// </summary>
    void AddValueDropDown(int maxUser)
    {
        drdMaxUser.options.Clear();
        for (int i = 1; i < maxUser; i++)
        {
            drdMaxUser.options.Add(new Dropdown.OptionData((i + 1).ToString()));
        }
        drdMaxUser.value = maxUser;
    }
    #endregion

    #region Public Methods
    public void Close()
    {
        UIManager.Instance.closeWindow(UIName.UI_CREATE_ROOM, true);
    }

    public void ShowData(long[] _lstBet, int _maxUser, byte _gameId)
    {
        lstBet = _lstBet;
        maxUser = _maxUser;
        // Needs a non-empty bet list. The label is set directly because setting sliderBet.value to
        // 0 fires OnSliderChange only if the value changed.
        txtBet.text = Utility.Convert.Chip(lstBet[0]);
        sliderBet.minValue = 0;
        sliderBet.maxValue = _lstBet.Length - 1;
        sliderBet.value = 0;

        AddValueDropDown(_maxUser);

        // The play-mode toggles appear only for the Maubinh_Col game; OnCreateRoom checks whether
        // they are visible to decide which mode byte to send.
        if(_gameId == (byte)TYPEGAME.Maubinh_Col)
        {
           kieuChoi.gameObject.SetActive(true);
        }
        else
        {
           kieuChoi.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Private Methods
    void OnCreateRoom()
    {
        if (txtBet.text != null)
        {
            string roomName;
            if(string.IsNullOrEmpty(txtName.text))
            {
                // Without a typed name, the room gets a default name stamped with the current time
                // to the second.
                roomName = "test" + DateTime.Now.ToString("ddMMyyyyHHmmss");
            }
            else
            {
                roomName = txtName.text;
            }
            
            
            if (kieuChoi.gameObject.activeSelf)
            {
                // Mode byte: 0 when TgChuong is on, 1 when it is off. Games without the toggles
                // send 3.
                byte p_Choi = 0;
                if (TgChuong.isOn == false) p_Choi = 1;

                // Payload order: the selected hall's game id (not the id given to ShowData), name,
                // password, bet at the slider index, player limit, mode byte.
                Gate.instance.sendNotification(PlayerModel.SEND_CREATE_ROOM,
                   new object[] { Singleton<GameManager>.Instance.hallScenceSelect.gameId,
                               roomName ,
                               txtPass.text,
                               lstBet[(int)sliderBet.value],
                               drdMaxUser.value + 2,
                               p_Choi
                });
            }
            else
            {
                Gate.instance.sendNotification(PlayerModel.SEND_CREATE_ROOM,
                   new object[] { Singleton<GameManager>.Instance.hallScenceSelect.gameId,
                               roomName ,
                               txtPass.text,
                               lstBet[(int)sliderBet.value],
                               drdMaxUser.value + 2,
                               (byte)3
                });
            }

            // Closes right after sending, without waiting for the reply.
            Close();
            UIManager.Instance.showWaitting();
        }
    }
    void OnSliderChange(float value)
    {
        // The slider value is truncated to an index into lstBet, the same index OnCreateRoom uses
        // for the bet it sends.
        txtBet.text = Utility.Convert.Chip(lstBet[(int)value]);
    }
    #endregion
}
