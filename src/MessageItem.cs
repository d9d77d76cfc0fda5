using MVC.entrance.gate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One letter row of MessageView: the other party (sender in the inbox, recipient in the sent
/// list), subject and date, with the unread mark. A tap asks for the letter's content, which
/// ShowMessageDetail then shows under the row. Inbox rows have a delete button.
/// </summary>
public class MessageItem : MonoBehaviour
{
    public Text txtUser;
    public Text txtSubject;
    public Text txtTime;
    public Text txtContent;
    public GameObject objContent;
    public GameObject objUnread;
    public Button btnDelete;

    public MessageModel messageModel;
    public MessageView view;
    /// <summary>True for inbox rows, false for sent rows.</summary>
    public bool isOn;
    /// <summary>True for letters that came in this time (not from the cache).</summary>
    public bool isNew;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Gate.instance.sendNotification(MessageMediator.GET_DETAIL_MESSAGE, messageModel);
        });
        btnDelete.onClick.AddListener(() =>
        {
            view.DelleteOnMessage(messageModel.msgid);
        });
        btnDelete.gameObject.SetActive(isOn);
    }

    public void SetData(MessageModel model)
    {
        messageModel = model;
        txtUser.text = isOn ? model.from : model.to;
        txtSubject.text = model.subject;
        txtTime.text = model.created_time.ToString("dd/MM/yyyy HH:mm");
        objUnread.SetActive(isOn && !model.isRead);
    }

    public void ShowMessageDetail()
    {
        txtContent.text = messageModel.content;
        objContent.SetActive(true);
        objUnread.SetActive(false);
    }
}
