using System;
using MVC.entrance.gate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cached avatar of ProfileView, keyed by the time it was cached. A tap asks to make it the
/// current avatar; imgSelect marks the current one.
/// </summary>
public class AvatarItem : MonoBehaviour
{
    public RawImage imgAvatar;
    public GameObject imgSelect;
    public Texture texture;
    public DateTime key;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Gate.instance.sendNotification(ProfileMediator.SELECT_AVATAR, this);
        });
    }

    public void SetData(Texture avatar, DateTime cacheKey)
    {
        texture = avatar;
        key = cacheKey;
        imgAvatar.texture = avatar;
    }
}
