/*
 * Profile tab that fills its money, exp, level, phone, email and VIP texts from GameManager's user
 * info on Start. It wires the album and camera buttons to send notifications 210 and 211 on
 * supported mobile and Windows store platforms. Awake subscribes to two EventDispatcher events and
 * registers a ProfileMediator under id 22, and OnDestroy undoes all three. SetAvatar rebuilds the
 * avatar grid from a date-keyed byte cache, and AddAvatar appends one item. Confirming the
 * change-avatar dialog sends CHANGE_AVATAR and shows a waiting indicator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// script trên object ui_profile 
/// chọn avatar, nút đổi avatar, tên user
/// avatar chọn phải lưu lại
/// </summary>
public  class ProfileView : UITab
{
    //Hiển thị Avatar
    public override string uiName
    {
        get
        {
            return "ui_profile";
        }
    }

    public RawImage avatar; //avatar
    public Button btnPickImageFromAlbum;//button chọn ảnh từ nhac thư viện
    public Button btnPickImgFromCamera;//button chụp ảnh
    public Text txtMoney;//text hiển thị tiền
    public Text txtExp;//text hiển thị exp
    public Text txtLevel;//text hiển thị level
    public Text txtEmail;//text hiển thị mail
    public Text txtPhone;//text hiển thị phone
    public Text txtVip;//text hiển thị vip
    public Text txtCuPhap;//bien cu phap
    public GameObject gridAvatar;//object hien thi cac avatar
    public GameObject avatarItem;//object avatar hien thi ra grid
    public Button btnSendMail;
    public Button btnSendSMS;
    public GameObject borderElse;
    public GameObject borderWP;
    void Awake()
    {
        // Both handlers are removed in OnDestroy; without that, the dispatcher would keep calling
        // into a destroyed view.
        ManagerSingleton<EventDispatcher>.Instance.EvtAvatarChange += OnAvatarChange;
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm += OnConfirmMessage;
        // OnDestroy removes the mediator by this same id 22, so the two numbers must match.
        MVC.entrance.gate.Gate.instance.registerMediator(new ProfileMediator(this, 22u));
        // The avatar's parent must carry a Mask component, or reading .enabled on the null result
        // throws.
        borderWP.SetActive(false);
        avatar.transform.parent.GetComponent<Mask>().enabled = true;
        borderElse.SetActive(true);
    }

    public override void OnDestroy()
    {
        // Base cleanup runs first, then everything Awake set up is undone.
        base.OnDestroy();
        ManagerSingleton<EventDispatcher>.Instance.EvtAvatarChange -= OnAvatarChange;
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm -= OnConfirmMessage;
        MVC.entrance.gate.Gate.instance.removeMediator(22u);
    }

    public override void Start()
    {
        base.Start();

        // When user info has no texture, the avatar keeps whatever texture it already shows.
        if (Singleton<GameManager>.Instance.userInfo.avatarTexture != null)
        {
            avatar.texture = Singleton<GameManager>.Instance.userInfo.avatarTexture;
        }

        // Exp and level are converted to strings first so they can go through the same Chip
        // formatter as money.
        txtMoney.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.money);
        txtPhone.text = Singleton<GameManager>.Instance.userInfo.mobile;
        txtEmail.text = Singleton<GameManager>.Instance.userInfo.email;
        txtVip.text = Singleton<GameManager>.Instance.userInfo.vip + string.Empty;
        txtExp.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.exp.ToString());
        txtLevel.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.level.ToString());
        // Listeners are added each time Start runs; notifications are sent only on Android,
        // iPhone, Windows Phone 8 and the three Windows Store players.
        btnPickImageFromAlbum.onClick.AddListener(delegate ()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.WSAPlayerARM
            || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64)
            {
                MVC.entrance.gate.Gate.instance.sendNotification(210u);
            }
            else
            {
                // Every other platform, editor and desktop included, only gets the
                // unsupported-device message.
                UIManager.Instance.ShowMessage("Thiết bị của bạn không được hỗ trợ!");
            }
        });
        btnPickImgFromCamera.onClick.AddListener(delegate ()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.WSAPlayerARM
            || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64)
            {
                MVC.entrance.gate.Gate.instance.sendNotification(211u);
            }
            else
            {
                UIManager.Instance.ShowMessage("Thiết bị của bạn không được hỗ trợ!");
            }
        });
    }
    /// <summary>
    /// thay avatar duoc chon 
    /// </summary>
    /// <param name="_avatar"></param>
    private void OnAvatarChange(Texture _avatar)
    {
        // A null texture is ignored, so the current avatar stays on screen.
        if (_avatar != null)
        {
            avatar.texture = _avatar;
        }

    }

    public override void DeActiveAll()
    {
        // SetAvatar turns both picker buttons back on.
        base.DeActiveAll();
        btnPickImageFromAlbum.gameObject.SetActive(false);
        btnPickImgFromCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// hien thi avatar da co
    /// </summary>
    /// <param name="avatarCache"></param>
    public void SetAvatar(Dictionary<DateTime, byte[]> avatarCache)
    {
        btnPickImageFromAlbum.gameObject.SetActive(true);
        btnPickImgFromCamera.gameObject.SetActive(true);

        // Keys are sorted in ascending date order, and the loop below walks them from the end, so
        // the newest avatar is instantiated first.
        List<DateTime> lstKey = new List<DateTime>(avatarCache.Keys);
        lstKey.Sort();

        //clean grid
        for (int i = 0; i < gridAvatar.transform.childCount; i++)
        {
            // Destroy is deferred until the end of the frame, so childCount and the indexes stay
            // valid while this loop runs.
            Transform child = gridAvatar.transform.GetChild(i);
            if (child != null)
                Destroy(child.gameObject);
        }

        for (int i = lstKey.Count - 1; i >= 0; i--)//show avatar tu cuoi
        {
            GameObject _avatarItem = Instantiate(avatarItem);
            // The size comes from the avatarItem template; LoadImage then resizes the texture to
            // the image's own dimensions.
            RectTransform rectTransform = (RectTransform)avatarItem.transform;
            Texture2D avatarTexture = new Texture2D((int)rectTransform.rect.width, (int)rectTransform.rect.height);
            avatarTexture.LoadImage(avatarCache[lstKey[i]]);

            // SetParent keeps the world transform, so the local scale is reset to 1 to match the
            // grid.
            _avatarItem.transform.SetParent(gridAvatar.transform);
            _avatarItem.transform.localScale = new Vector3(1, 1, 1);
            _avatarItem.GetComponent<AvatarItem>().SetData(avatarTexture, lstKey[i]);
            _avatarItem.SetActive(true);
            // Only a single cached avatar gets its selection marker; for example, two keys show
            // the newer one first and neither is marked.
            if (lstKey.Count == 1)//chi co 1 avatar
            {
                _avatarItem.GetComponent<AvatarItem>().imgSelect.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Appends one item stamped with DateTime.Now after the existing grid children, without a
    /// selection marker; EncodeToPNG needs the texture to be readable.
    /// </summary>
    public void AddAvatar(Texture2D texture)
    {
        GameObject item = Instantiate(avatarItem);
        RectTransform rect = (RectTransform)avatarItem.transform;
        Texture2D avatarAddImage = new Texture2D((int)rect.rect.width, (int)rect.rect.height);
        avatarAddImage.LoadImage(texture.EncodeToPNG());
        item.transform.SetParent(gridAvatar.transform);
        item.transform.localScale = new Vector3(1, 1, 1);
        DateTime lastDate = DateTime.Now;
        item.GetComponent<AvatarItem>().SetData(avatarAddImage, lastDate);
        item.SetActive(true);
    }

    public void ShowSendSMS(TempleSMSModel model)
    {
       // Opens the native SMS composer prefilled with model.syntax addressed to model.number, then
       // also shows the activation syntax as a message.
       SA_Singleton<UM_Composer>.Instance.showSMSComposer(model.syntax, new string[] { model.number });
       
        UIManager.Instance.ShowMessage("Cú pháp kích hoạt tài khoản qua SMS: KH tentaikhoan gửi tới " + model.number);
    }
    public void HideEmail()
    {
        // The button stays visible but can no longer be clicked; HideSMS does the same.
        btnSendMail.interactable = false;
    }
    public void HideSMS()
    {
        btnSendSMS.interactable = false;
    }

    private void OnConfirmMessage(eDialogSureType type)
    {
        // Every other dialog type is ignored by this handler.
        if (type == eDialogSureType.eThayAvatar)
        {
            MVC.entrance.gate.Gate.instance.sendNotification(ProfileMediator.CHANGE_AVATAR);
            UIManager.Instance.showWaitting();
        }
    }
}
