using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the windows by name: the prefab of that name from Resources, instantiated once
/// and named after the window so that GameObject.Find(name) finds it. Also shows the dialog
/// (ui_dialog) and the waiting indicator (ui_loading).
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public const string UI_DIALOG = "ui_dialog";
    public const string UI_LOADING = "ui_loading";

    private Dictionary<string, GameObject> windows = new Dictionary<string, GameObject>();
    private GameObject loadingWindow;
    private Loading loading;

    /// <summary>
    /// The waiting indicator is made at once and Singleton&lt;Loading&gt; finds it while it is active,
    /// so a caller of Singleton&lt;Loading&gt;.Instance before the first showWaitting (LobbyView) gets
    /// it and not a bare Loading.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        loadingWindow = Instantiate(Resources.Load<GameObject>(UI_LOADING));
        loadingWindow.name = UI_LOADING;
        DontDestroyOnLoad(loadingWindow);
        loading = Singleton<Loading>.Instance;
        loadingWindow.SetActive(false);
    }

    /// <summary>
    /// An open window is shown again (a hidden one is reactivated); a destroyed one, e.g. by a
    /// scene load, is made again.
    /// </summary>
    public GameObject openWindow(string name)
    {
        GameObject window;
        if (!windows.TryGetValue(name, out window) || window == null)
        {
            window = Instantiate(Resources.Load<GameObject>(name));
            window.name = name;
            windows[name] = window;
        }
        window.SetActive(true);
        return window;
    }

    /// <summary>
    /// Destroying forgets the window first, so that the window's own OnDestroy, which calls
    /// closeWindow again, finds nothing to do. Hiding keeps it for the next openWindow.
    /// </summary>
    public void closeWindow(string name, bool destroy)
    {
        GameObject window;
        if (!windows.TryGetValue(name, out window))
            return;
        if (destroy)
        {
            windows.Remove(name);
            if (window != null) Destroy(window);
        }
        else if (window != null)
        {
            window.SetActive(false);
        }
    }

    public void ShowMessage(string text)
    {
        ShowDialog(eDialogSureType.eNone, text, false);
    }

    public void ShowWarning(string text)
    {
        ShowDialog(eDialogSureType.eNone, text, false);
    }

    public void ShowConfirm(eDialogSureType type, string text)
    {
        ShowDialog(type, text, true);
    }

    private void ShowDialog(eDialogSureType type, string text, bool confirm)
    {
        openWindow(UI_DIALOG).GetComponent<DialogView>().Show(type, text, confirm);
    }

    /// <summary>
    /// Shows the waiting indicator (ui_loading, whose Loading sits on a child, as
    /// Loading.CloseLoadingChonBan hides its parent); after 10 s without closeWaitting, Loading
    /// calls the callback or shows the no-reply message.
    /// </summary>
    public void showWaitting(string text = "", Action callback = null)
    {
        loadingWindow.SetActive(true);
        loading.Show(text, callback);
    }

    /// <summary>
    /// Hiding the indicator also stops its timeout.
    /// </summary>
    public void closeWaitting()
    {
        loadingWindow.SetActive(false);
    }
}
