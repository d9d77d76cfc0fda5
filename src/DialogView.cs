using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog window (ui_dialog): a message with OK, or a question with OK and Cancel. The answer
/// closes it and goes to EventDispatcher with the question's type.
/// </summary>
public class DialogView : MonoBehaviour
{
    public Text content;
    public Button btnOk;
    public Button btnCancel;

    private eDialogSureType type;
    private bool isConfirm;

    void Awake()
    {
        btnOk.onClick.AddListener(OnOk);
        btnCancel.onClick.AddListener(OnCancel);
    }

    public void Show(eDialogSureType _type, string text, bool confirm)
    {
        type = _type;
        isConfirm = confirm;
        content.text = text;
        btnCancel.gameObject.SetActive(confirm);
    }

    void OnOk()
    {
        gameObject.SetActive(false);
        if (isConfirm)
            ManagerSingleton<EventDispatcher>.Instance.OnDialogConfirm(type);
        else
            ManagerSingleton<EventDispatcher>.Instance.OnDialogMessage(type, content.text);
    }

    void OnCancel()
    {
        gameObject.SetActive(false);
        ManagerSingleton<EventDispatcher>.Instance.OnDialogCancel(type);
    }
}
