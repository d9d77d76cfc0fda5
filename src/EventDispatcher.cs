using System;
using UnityEngine;

/// <summary>
/// Game-wide events: the dialog's answers and the avatar change. Listeners subscribe to the
/// events; the On* methods raise them.
/// </summary>
public class EventDispatcher : ManagerSingleton<EventDispatcher>
{
    public event Action<eDialogSureType> EventDialogConfirm;
    public event Action<eDialogSureType> EventDialogCancel;
    public event Action<eDialogSureType, string> EventDialogMessage;
    public event Action<Texture> EvtAvatarChange;

    public void OnDialogConfirm(eDialogSureType type)
    {
        if (EventDialogConfirm != null) EventDialogConfirm(type);
    }

    public void OnDialogCancel(eDialogSureType type)
    {
        if (EventDialogCancel != null) EventDialogCancel(type);
    }

    public void OnDialogMessage(eDialogSureType type, string message)
    {
        if (EventDialogMessage != null) EventDialogMessage(type, message);
    }

    public void OnChangeAvatar(Texture avatar)
    {
        if (EvtAvatarChange != null) EvtAvatarChange(avatar);
    }
}
