/*
 * Drives the login screen: buttons send Gate notifications that LoginMediator turns into
 * LoginManager calls. Awake resets GameManager's lobby state, makes LoginManager the current room
 * and registers the mediator, which OnDestroy removes along with the confirm handler added in
 * Start. Update runs a width pulse on the effect images and opens a quit dialog on Escape. A
 * device-id file on external storage gates registration.
 */
using System;
using Facebook.Unity;
using System.IO;
using Fields;
using MVC.entrance.gate;
using MVC.releaseCollection.gate;
using UnityEngine;
using UnityEngine.UI;

public class LoginView : MonoBehaviour
{
    public GoogleAnalyticsV4 googleAnalytics;
    public Button btnLogin;
    public Button btnRegister;
    public Button btnCancel;
    public Button btnSendRegister;
    public Button btnLoginFacebook;
    public Button btnLoginGoogle;
    public Button btnForgetPass;
    public InputField txtUserName;
    public InputField txtPassword;
    public InputField txtReName;
    public InputField txtReEmail;
    public InputField txtRePass;
    public InputField txtReComPass;
    public Text lblVersion;
    public Text lblHotline;
    public GameObject panel_login;
    public GameObject panel_register;
    public Image effect1;
    public Image effect2;
    public Image effect3;
    /// <summary>
    /// Bounds and current width of the pulse animation, taken from effect1 in Start.
    /// </summary>
    private float maxWidth;
    private float currentWidth;
    private float maxHeight;
    public Button btnLoginFaceIOS;

    public Image imgVongXoay;

    private string myPath;

    /// <summary>
    /// File that CheckDeviceId keeps under myPath.
    /// </summary>
    private string fileName = "dvId";

    // Use this for initialization
    void Awake()
    {
        Singleton<GameManager>.Instance.lstEF = string.Empty;
        Utility.ChangeFontInObject(gameObject);
        Singleton<GameManager>.Instance.hallRooms.Clear();
        Singleton<GameManager>.Instance.currentRoom = ManagerSingleton<LoginManager>.Instance;
        // Registered under LOGIN_REGISTER_ID; OnDestroy removes it by the same id.
        Gate.instance.registerMediator(new LoginMediator(this, InstanceNotification.LOGIN_REGISTER_ID));

        DestroyMiniGame();
        CheckShowLoginFIOS();

        // iTween RotateBy counts full turns, so the spinner turns five times every 8 seconds,
        // looping linearly.
        iTween.RotateBy(imgVongXoay.gameObject, iTween.Hash("z", -5f, "time", 8f, "looptype", "loop", "easetype", "linear"));
    }


    void CheckShowLoginFIOS()
    {
    }

    private void OnDestroy()
    {
        Gate.instance.removeMediator(InstanceNotification.LOGIN_REGISTER_ID);
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm -= OnConfirmMessage;
    }

    /// <summary>
    /// Closes the mini-game windows and destroys the object named BtnChonGame when one exists.
    /// </summary>
    private void DestroyMiniGame()
    {
        UIManager.Instance.closeWindow("ui_MiniGame_TaiXiu", true);
        UIManager.Instance.closeWindow("ui_MiniGame_MiniPoker", true);
        UIManager.Instance.closeWindow("ui_MiniGame_VongQuay", true);
        UIManager.Instance.closeWindow("ui_MiniGame_XoSo", true);
        var LobbyGame = GameObject.Find("BtnChonGame");
        if (LobbyGame != null)
            DestroyObject(LobbyGame);

    }


    // Use this for initialization
    void Start()
    {
        btnForgetPass.onClick.AddListener(() =>
        {
            OnForgotPassword();
        });
        btnLogin.onClick.AddListener(() =>
        {
            OnLogin();
        });
        btnRegister.onClick.AddListener(() =>
        {
            OnRegister();
        });
        btnCancel.onClick.AddListener(() =>
        {
            OnCancel();
        });
        btnSendRegister.onClick.AddListener(() =>
        {
            OnSendRegister();
        });
        btnLoginFacebook.onClick.AddListener(() =>
        {
            OnLoginFacebook();
        });
        // The iOS Facebook button sends the same notification as the regular one.
        btnLoginFaceIOS.onClick.AddListener(() =>
        {
            OnLoginFacebook();
        });
        // Sends the Google notification directly; OnLoginGoogle would send the same one.
        btnLoginGoogle.onClick.AddListener(() =>
        {
            Gate.instance.sendNotification(InstanceNotification.LOGIN_GOOGLE_ID);
        });

        // Paired with the removal in OnDestroy.
        ManagerSingleton<EventDispatcher>.Instance.EventDialogConfirm += OnConfirmMessage;
        // Prefills from the cache LoginManager writes; a cleared cache leaves both fields empty.
        txtUserName.text = PlayerPrefs.GetString(Cache.SAVE_USERNAME, string.Empty);
        txtPassword.text = Utility.Convert.Decrypt(PlayerPrefs.GetString(Cache.SAVE_PASSWORD, string.Empty));
        lblVersion.text = "Version: " + Application.version;
        if (Singleton<GameManager>.Instance.contact != null)
        {
            lblHotline.text = "Hotline: " + Singleton<GameManager>.Instance.contact.mobile;
        }

        currentWidth = maxWidth = effect1.rectTransform.rect.width;
        maxHeight = effect1.rectTransform.rect.height;

      
    }

    /// <summary>
    /// True when /mnt/sdcard/ is absent, when the file is new (it is created and given the current
    /// device id), or when its first line equals the device id; a different stored id returns
    /// false. Any exception shows an error and returns false.
    /// </summary>
    bool CheckDeviceId()
    {
        try
        {
            myPath = "/mnt/sdcard/";
            if (!Directory.Exists(myPath))
                return true;

            if (File.Exists(myPath + "/" + fileName))
            {
                if (ReadFile(myPath, fileName) ==Singleton<GameManager>.Instance.deviceId)
                    return true;
                else
                    return false;
            }
            else
            {
                CreateFile(myPath, fileName);
                WriteFile(myPath, fileName, Singleton<GameManager>.Instance.deviceId);
            }
            return true;
        }
        catch (Exception)
        {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra vui lòng thử lại!");
            return false;
        }
    }

    /// <summary>
    /// Drops the last five characters and then the last path segment of dataPath and appends
    /// /Documents: /var/a/App.app/Data becomes /var/a/App.app, then /var/a, then /var/a/Documents.
    /// </summary>
    public static string GetAppDataPathIOS()
    {
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5); 
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }


    public static void CreateFile(string path, string fileName)
    {
        // Dispose closes the handle File.Create leaves open, so WriteFile can open the file
        // afterwards.
        if (!File.Exists(path + "/" + fileName))
            File.Create(path + "/" + fileName).Dispose();
    }

    /// <summary>
    /// Writes only to an existing file, replacing its content with data and a line break.
    /// </summary>
    public static void WriteFile(string path, string fileName, string data)
    {
        if (File.Exists(path + "/" + fileName))
        {
            StreamWriter sw = new StreamWriter(path + "/" + fileName);
            sw.WriteLine(data);
            sw.Flush();
            sw.Close();
        }
    }

    /// <summary>
    /// ReadLine drops the line break, so the result compares equal to what WriteFile wrote; a
    /// missing file gives an empty string.
    /// </summary>
    public static string ReadFile(string path, string fileName)
    {
        string content = string.Empty;
        if (File.Exists(path + "/" + fileName))
        {
            StreamReader sr = new StreamReader(path + "/" + fileName);
            content = sr.ReadLine();
            sr.Close();
        }
        return content;
    }


    /// <summary>
    /// Width change per frame at time scale 1; its sign flips at each bound.
    /// </summary>
    private int rate = -10;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.Instance.ShowConfirm(eDialogSureType.eQuit, "Bạn có muốn thoát khỏi game?");
        }


        // With maxWidth 300 and time scale 1 the width goes 300, 290, ... 0, then climbs back by
        // 10; at time scale 0 it stops.
        currentWidth += Time.timeScale * rate;
        effect1.rectTransform.sizeDelta = new Vector2(currentWidth, maxHeight);
        effect3.rectTransform.sizeDelta = new Vector2(currentWidth, maxHeight);
        if (currentWidth <= 0)
        {
            rate *= -1;
            currentWidth = 0;
        }

        if (currentWidth > maxWidth)
        {
            rate *= -1;
            currentWidth = maxWidth;
        }

        // Shown at multiples of 50, hidden at multiples of 21, hiding checked last: at 100 it
        // shows, at 210 it hides, and at 0 both match so it ends hidden.
        if (currentWidth % 50 == 0)
            effect2.gameObject.SetActive(true);
        if (currentWidth % 21 == 0)
            effect2.gameObject.SetActive(false);
    }

    void OnSendRegister()
    {
        // Registration stops when the device-id file holds another device's id.
        if (!CheckDeviceId())
        {
            UIManager.Instance.ShowMessage("Đăng ký không hợp lệ!");
            return;
        }
        // Lowercased before LoginMediator reads these fields.
        txtReName.text = txtReName.text.ToLower();
        txtReEmail.text = txtReEmail.text.ToLower();
        Gate.instance.sendNotification(InstanceNotification.LOGIN_AUTO_REGISTER_ID);
    }

    void OnCancel()
    {
        // The hidden panel is parked at y 600, so when shown later its tween slides it down to y
        // 0.
        panel_register.transform.localPosition = new Vector3(232, 600, 0);
        panel_register.SetActive(false);
        panel_login.SetActive(true);
        iTween.MoveTo(panel_login, iTween.Hash("y", 0, "time", 1f, "easetype", "easeInOutBack", "islocal", true));
    }

    void OnRegister()
    {
        panel_login.transform.localPosition = new Vector3(232, 600, 0);
        panel_login.SetActive(false);
        panel_register.SetActive(true);
        iTween.MoveTo(panel_register, iTween.Hash("y", 0, "time", 1f, "easetype", "easeInOutBack", "islocal", true));
    }

    /// <summary>
    /// Reached through CONFIRM_FORM_LOGIN: fills the form with the current user's name and the
    /// given password and logs in at once.
    /// </summary>
    public void ShowFormLogin(string pass)
    {
        panel_register.transform.localPosition = new Vector3(232, 600, 0);
        panel_register.SetActive(false);
        panel_login.SetActive(true);
        iTween.MoveTo(panel_login, iTween.Hash("y", 0, "time", 1f, "easetype", "easeInOutBack", "islocal", true));
        txtUserName.text = Singleton<GameManager>.Instance.userInfo.username;
        txtPassword.text = pass;
        OnLogin();
    }

    void OnForgotPassword()
    {
        UIManager.Instance.openWindow("ui_forget_pass");
    }

    void OnLogin()
    {
        // The mediator reads this field after the notification, so the lowercased name is sent.
        txtUserName.text = txtUserName.text.ToLower();
        Gate.instance.sendNotification(InstanceNotification.LOGIN_REGISTER_ID);
    }

    void OnLoginFacebook()
    {
        Gate.instance.sendNotification(InstanceNotification.LOGIN_FACEBOOK_ID);
    }

    void OnLoginGoogle()
    {
        Gate.instance.sendNotification(InstanceNotification.LOGIN_GOOGLE_ID);
    }

    void OnConfirmMessage(eDialogSureType type)
    {
        if (type == eDialogSureType.eQuit)
        {
            // Answers the dialog opened by Escape in Update.
            Application.Quit();
        }
    }
}
