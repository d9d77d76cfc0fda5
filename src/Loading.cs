/*
 * Persistent loading overlay with a spinning graphic and timeouts. Show activates it, sets the
 * text and starts a ten-second timeout. When the timeout fires, it runs the caller's callback, or
 * shows a no-response message when none was given, and then calls UIManager.closeWaitting.
 * CloseLoadingChonBan starts a separate ten-second timer that sends
 * CHOOSE_MONEY_TABLE_RELOAD_PAGE, hides the parent object and shows the same message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script Loading ChonBan
/// </summary>
public class Loading : Singleton<Loading>
{
    private const uint CHOOSE_MONEY_TABLE_RELOAD_PAGE = 328;

    public GameObject loading;
    public UnityEngine.UI.Text txt;
    private Coroutine timeout;

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
        // Kept alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // Spins the loading graphic around z in an endless loop.
        iTween.RotateBy(loading, iTween.Hash("z", 360, "speed", 20f, "looptype", "loop"));
    }

    public void Show(string text = "", Action callback = null)
    {
        if (!Singleton<Loading>.Instance.gameObject.activeSelf)
        {
            Singleton<Loading>.Instance.gameObject.SetActive(true);
        }

        // A new wait restarts the timeout, so an earlier request's does not end it.
        if (timeout != null) StopCoroutine(timeout);
        timeout = StartCoroutine(ShowLoading(text, callback));
    }

    private IEnumerator ShowLoading(string text = "", Action callback = null)
    {
        Singleton<Loading>.Instance.txt.text = text;
        yield return new WaitForSeconds(10f);
        Utility.ShowDebugLog("Time out loading...");
        if (callback != null)
        {
            callback();
        }
        else
        {
            UIManager.Instance.ShowMessage("Không có phản hồi từ máy chủ. Vui lòng kiểm tra lại đường truyền");
        }

        UIManager.Instance.closeWaitting();
    }

    /// <summary>
    /// Show loading 10s
    /// </summary>
    public void CloseLoadingChonBan()
    {
        // This coroutine is not stored, so Show cannot cancel it. It stops early only if this
        // object is deactivated or destroyed first, since Unity ends coroutines then.
        StartCoroutine(Close());
    }

    private IEnumerator Close()
    {
        yield return new WaitForSeconds(10f);
        MVC.entrance.gate.Gate.instance.sendNotification(CHOOSE_MONEY_TABLE_RELOAD_PAGE);
        gameObject.transform.parent.gameObject.SetActive(false);
        UIManager.Instance.ShowMessage("Không có phản hồi từ máy chủ. Vui lòng kiểm tra lại đường truyền");
    }
}
