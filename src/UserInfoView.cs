using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hall's user panel: name, avatar, money (IP) and XU. HallView.UpdateMoney writes the two
/// balances; ShowProfile, wired to the panel's button in the scene, opens the profile window.
/// </summary>
public class UserInfoView : MonoBehaviour
{
    public Text txtName;
    public Text txtMoney;
    public Text txtXu;
    public RawImage imgAvatar;

    void Awake()
    {
        ManagerSingleton<EventDispatcher>.Instance.EvtAvatarChange += OnAvatarChange;
    }

    void Start()
    {
        UserInfo user = GameManager.Instance.userInfo;
        txtName.text = user.username;
        txtMoney.text = Utility.Convert.Chip(user.money);
        txtXu.text = Utility.Convert.Chip(user.xu);
        OnAvatarChange(user.avatarTexture);
    }

    void OnDestroy()
    {
        ManagerSingleton<EventDispatcher>.Instance.EvtAvatarChange -= OnAvatarChange;
    }

    private void OnAvatarChange(Texture texture)
    {
        if (texture != null)
        {
            imgAvatar.texture = texture;
        }
    }

    public void ShowProfile()
    {
        UIManager.Instance.openWindow("ui_profile");
    }
}
