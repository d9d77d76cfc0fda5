using System;
using System.Collections;
using System.Collections.Generic;
using Fields;
using MVC.entrance.gate;
using MVC.interfaces;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Registered by ProfileView under id 22. Opening the avatar tab lists the cached avatars
/// (Cache.LIST_AVATAR); an AvatarItem tap (212) asks the eThayAvatar confirmation, whose 215 makes
/// that avatar current (Cache.CURRENT_AVATAR) and raises EventDispatcher.OnChangeAvatar.
/// </summary>
public class ProfileMediator : ViewMediator
{
    public const uint SELECT_AVATAR = 212;
    public const uint CHANGE_AVATAR = 215;
    private const int AVATAR_TAB = 1;

    private AvatarItem selected;

    /// <summary>
    /// Activation by e-mail or SMS is offered only when that contact is not active yet; the SMS
    /// button composes "KH username" to the hotline.
    /// </summary>
    public ProfileMediator(ProfileView view, uint id = 22u) : base(id, view)
    {
        UserInfo user = GameManager.Instance.userInfo;
        if (user.email_active)
        {
            view.HideEmail();
        }
        if (!string.IsNullOrEmpty(user.mobile_active_time))
        {
            view.HideSMS();
        }
        view.btnSendSMS.onClick.AddListener(() =>
        {
            view.ShowSendSMS(new TempleSMSModel() { syntax = "KH " + user.username, number = GameManager.Instance.contact.mobile });
        });
    }

    public override IList<uint> listReferNotification()
    {
        return new List<uint>()
        {
            UITab.NOTIFY_SHOW_TAB,
            SELECT_AVATAR,
            CHANGE_AVATAR
        };
    }

    public override void handleNotification(INotification notification)
    {
        ProfileView view = _viewComponent as ProfileView;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case UITab.NOTIFY_SHOW_TAB:
                    if ((int)notification.body == AVATAR_TAB)
                    {
                        Dictionary<DateTime, byte[]> avatars = new Dictionary<DateTime, byte[]>();
                        if (PlayerPrefs.HasKey(Cache.LIST_AVATAR))
                        {
                            avatars = JsonConvert.DeserializeObject<Dictionary<DateTime, byte[]>>(PlayerPrefs.GetString(Cache.LIST_AVATAR));
                        }
                        view.SetAvatar(avatars);
                        if (PlayerPrefs.HasKey(Cache.CURRENT_AVATAR))
                        {
                            MarkSelected(view, JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString(Cache.CURRENT_AVATAR)));
                        }
                    }
                    break;
                case SELECT_AVATAR:
                    selected = (AvatarItem)notification.body;
                    UIManager.Instance.ShowConfirm(eDialogSureType.eThayAvatar, "Bạn có muốn đổi sang avatar này?");
                    break;
                case CHANGE_AVATAR:
                    // ProfileView shows the waiting indicator right after sending 215, so the change
                    // is made on the next frame.
                    view.StartCoroutine(ChangeAvatar(view));
                    break;
            }
        }
    }

    private IEnumerator ChangeAvatar(ProfileView view)
    {
        yield return null;
        UIManager.Instance.closeWaitting();
        if (selected != null)
        {
            PlayerPrefs.SetString(Cache.CURRENT_AVATAR, JsonConvert.SerializeObject(selected.key));
            GameManager.Instance.userInfo.avatarTexture = selected.texture;
            ManagerSingleton<EventDispatcher>.Instance.OnChangeAvatar(selected.texture);
            MarkSelected(view, selected.key);
        }
    }

    private void MarkSelected(ProfileView view, DateTime key)
    {
        foreach (AvatarItem item in view.gridAvatar.GetComponentsInChildren<AvatarItem>())
        {
            item.imgSelect.SetActive(item.key == key);
        }
    }
}
