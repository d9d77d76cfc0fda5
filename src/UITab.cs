using MVC.entrance.gate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup with tabs: btnTab[i] shows tabs[i] and hides the others. Each shown tab is announced
/// with NOTIFY_SHOW_TAB and its index, so the window's mediator can fill it. The first tab shows on
/// start.
/// </summary>
public abstract class UITab : PopupBase
{
    public const uint NOTIFY_SHOW_TAB = 216;

    public Button[] btnTab;
    public GameObject[] tabs;

    public override void Start()
    {
        base.Start();
        for (int i = 0; i < btnTab.Length; i++)
        {
            int index = i;
            btnTab[i].onClick.AddListener(() =>
            {
                ShowTab(index);
            });
        }
        ShowTab(0);
    }

    public void ShowTab(int index)
    {
        DeActiveAll();
        tabs[index].SetActive(true);
        Gate.instance.sendNotification(NOTIFY_SHOW_TAB, index);
    }

    public virtual void DeActiveAll()
    {
        foreach (GameObject tab in tabs)
        {
            tab.SetActive(false);
        }
    }
}
