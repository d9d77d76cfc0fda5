/*
 * Register form whose button sends a Gate notification that RegisterMediator turns into a
 * LoginManager.OnRegister call.
 */
using Facebook.Unity;
using Fields;
using MVC.entrance.gate;
using MVC.releaseCollection.gate;
using UnityEngine;
using UnityEngine.UI;

public class RegisterView : MonoBehaviour
{
    public Button btnRegister;
    public InputField txtUsername;
    public InputField txtPassword;
    public InputField txtRePassword;
    public InputField txtEmail;

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
    }

    void OnEnable()
    {
        // Registered each time the form is enabled; OnDisable removes it by
        // LOGIN_AUTO_REGISTER_ID.
        Gate.instance.registerMediator(new RegisterMediator(this));
    }

    void OnDisable()
    {
        Gate.instance.removeMediator(InstanceNotification.LOGIN_AUTO_REGISTER_ID);
    }

    // Use this for initialization
    void Start()
    {
        btnRegister.onClick.AddListener(() =>
        {
            OnRegister();
        });
    }

    /// <summary>
    /// No device check or lowercasing happens here, unlike LoginView's register path.
    /// </summary>
    void OnRegister()
    {
        
            Gate.instance.sendNotification(InstanceNotification.LOGIN_AUTO_REGISTER_ID);
    }
}
