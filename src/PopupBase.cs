/*
 * Base for named popups: Start wires every close button to OnClose, which asks UIManager to close
 * the window named by uiName.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class PopupBase : MonoBehaviour
{
    public Button[] btnClose;
    public abstract string uiName { get; }

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
    }

    public virtual void Start()
    {
        Utility.ChangeFontInObject(gameObject);
        foreach (var item in btnClose)
        {
            item.onClick.AddListener(() =>
            {
                OnClose();
            });
        }
    }

    public virtual void OnClose()
    {
        UIManager.Instance.closeWindow(uiName, true);
    }

    /// <summary>
    /// Destroying the popup also runs OnClose, so overrides must call base.
    /// </summary>
    public virtual void OnDestroy()
    {
        OnClose();
    }
}
