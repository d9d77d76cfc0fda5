/*
 * Listens for dialog events while alive, then on start requests SMS types for the system's cp
 * value and initializes the in-app purchase manager. Its SmartFox event handler logs in as soon as
 * a connection succeeds. When an extension response lists rooms, the handler joins the first one.
 */
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Core;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using UnityEngine.UI;
using System.Timers;
using Fields;

public class test : MonoBehaviour
{
    public Button btnMessage;
    public Button btnDialog;
    public Button btnConfirm;
    private static CallBackResponse bbb;
    void Awake()
    {
        ManagerSingleton<EventDispatcher>.Instance.EventDialogCancel += OnCancel;
        ManagerSingleton<EventDispatcher>.Instance.EventDialogMessage += OnDialogMessage;
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm += OnDialogConfirm;

    }

    /// <summary>
    /// Detaches the same three handlers added in Awake so the dispatcher stops calling into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        ManagerSingleton<EventDispatcher>.Instance.EventDialogCancel -= OnCancel;
        ManagerSingleton<EventDispatcher>.Instance.EventDialogMessage -= OnDialogMessage;
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm -= OnDialogConfirm;
    }

    void Start()
    {

        Hashtable hash = new Hashtable();
        hash.Add("cp", Singleton<GameManager>.Instance.sys_info.cp);
        // The hash travels with the request in the trailing object array; a failed call shows a
        // message through UIManager.
        ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_GET_SMS_TYPE, null, delegate (bool isDone, WWW response, System.Collections.IDictionary json)
        {
            if (isDone)
            {
                // The as cast yields null if the data value is not an ArrayList.
                ArrayList smss = json[ServerWeb.DATA] as ArrayList;
                foreach (Hashtable item in smss)
                {
                }
            }
            else
            {
                UIManager.Instance.ShowMessage("Kết nối tới máy chủ thất bại!");
            }
        }, new object[] { hash });
        SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();
    }

    private void OnDialogMessage(eDialogSureType type, string msg)
    {
    }

    private void OnDialogConfirm(eDialogSureType type)
    {
    }

    void OnCancel(eDialogSureType obj)
    {
    }

    private void OnTestEvent(BaseEvent evt)
    {
        foreach (var obj in evt.Params.Keys)
        {
        }

        // The success flag is cast directly, so it must be a boxed bool; the login that follows
        // uses fixed credentials.
        if (evt.Type == SFSEvent.CONNECTION && (bool)evt.Params[SFSItem.SUCCESS])
        {
            NetworkEngine.SendMessage(new LoginRequest("test", "1"));
        }
        else if (evt.Type == SFSEvent.LOGIN)
        {
        }
        else if (evt.Type == SFSEvent.EXTENSION_RESPONSE)
        {
            SFSObject objIn = (SFSObject)evt.Params["params"];
            // The extension payload is mapped into a HallModel; only a non-empty rooms array
            // triggers a join, using rooms[0].id.
            HallModel model = SFSDataModelFactory.CreateDataModel<HallModel>(objIn);
            if (model.rooms != null && model.rooms.Length > 0)
            {
                NetworkEngine.SendMessage(new JoinRoomRequest(model.rooms[0].id));
            }
        }
        else if (evt.Type == SFSEvent.ROOM_JOIN)
        {
            Room outR = (Room)evt.Params[SFSItem.ROOM];
        }

    }

}
