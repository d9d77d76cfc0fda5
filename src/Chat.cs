/*
 * Runs the in-game chat panel and the short-lived chat bubbles over player seats. ChatView
 * registers a ChatMediator on Awake and removes it on destroy. Outgoing text goes out as a
 * CHAT_NOTIFICATION_SEND notification. Incoming lines arrive through OnReciveChat, which appends
 * them to the scrolling log, replaces the single-line preview and asks the matching seat views to
 * show a bubble. Typed lines that match none of the eight quick-chat templates overwrite those
 * templates in turn. PlayerChatView is one seat's bubble: it mirrors itself when placed on the
 * left, and each new line restarts its five-second hide timer.
 */
using MVC.entrance.gate;
using MVC.interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#region ChatView
public class ChatView : MonoBehaviour
{
    public Button btn_send, btn_emoticon, btn_rs, btn_close;
    public InputField input_chat;
    public Text txt_chat_content;
    public Text txtSingleChat;
    public ScrollRect scr;
    public PlayerViewBase[] player_views;
    public PlayerViewBase banker;
    public Button[] btn_template_chats;

    /// <summary>
    /// Next template slot to overwrite with a custom line; it wraps to 0 after the last slot, so
    /// the slots are replaced round-robin.
    /// </summary>
    private int index_template_chat = 0;
    private string[] template_chats = new string[] {
         "Nhanh đi, nghĩ lâu vậy?",
         "Tạm biệt em!?",
         "Thua đi cưng.",
         "Nhanh lên pa!",
         "Nhanh lên! nhanh lên!",
         "Hết thấy đường rồi à?",
         "Cho chết! hihi",
         "Sợ rồi à?",
    };

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);

        Gate.instance.registerMediator(new ChatMediator(this));
    }

    void Start()
    {
        btn_send.onClick.AddListener(() => { OnSendChat(); });
        btn_close.onClick.AddListener(() => { Close(); });

        Close();
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        Gate.instance.removeMediator(ChatMediator.NAME_MEDIATOR);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by a quick-chat button: copies the button's label into the input and sends it through
    /// the same path as typed text, so a template's own text never becomes a new template.
    /// </summary>
    public void OnSendTemplateChat(Button button)
    {
        input_chat.text = button.GetComponentInChildren<Text>().text;
        OnSendChat();
    }

    public void OnSendChat()
    {
        if (input_chat.text != string.Empty)
        {
            Gate.instance.sendNotification(ChatMediator.CHAT_NOTIFICATION_SEND, input_chat.text);

            // Counts the templates before the first exact match, so reaching template_chats.Length
            // means the text matched none of them. Example: sending the third template stops the
            // loop at 2.
            int check_template = 0;
            for (int i = 0; i < template_chats.Length; i++)
            {
                if (template_chats[i].Equals(input_chat.text))
                {
                    break;
                }
                check_template++;
            }

            // A new line replaces the slot at index_template_chat in both the array and the button
            // label, so btn_template_chats needs at least as many entries as template_chats. With
            // eight slots, the ninth custom line overwrites slot 0 again.
            if (check_template == template_chats.Length)
            {
                template_chats[index_template_chat] = input_chat.text;
                btn_template_chats[index_template_chat].GetComponentInChildren<Text>().text = input_chat.text;
                index_template_chat++;
                if (index_template_chat == template_chats.Length)
                {
                    index_template_chat = 0;
                }
            }
            input_chat.text = string.Empty;
        }

        // This also runs for empty input: inside a game the panel closes after every send attempt,
        // while with GAME set to NONE it stays open.
        if (Singleton<GameManager>.Instance.GAME != TYPEGAME.NONE)
        {
            Close();
        }
    }

    public void OnReciveChat(string name, string nd_chat, Color _color)
    {
        printUserMessage(name, nd_chat, _color);
        OnShowOneChat(name, nd_chat, _color);
    }

    void printSystemMessage(string message)
    {
        txt_chat_content.text += "<color=#808080ff>" + message + "</color>\n";
        scr.normalizedPosition = new Vector2(0, 0);
    }

    void printUserMessage(string name, string message, Color _txtColor)
    {
        // Only exact opaque black (RGBA 000000FF) is replaced by white; any other color, even a
        // near-black one, is kept as given.
        if (ColorUtility.ToHtmlStringRGBA(_txtColor).Equals("000000FF"))
            ColorUtility.TryParseHtmlString("#FFFFFF", out _txtColor);
        // The name is compared exactly with the local username, which picks one name color for the
        // local player and another for everyone else. The message body uses the sender's color in
        // both cases.
        if (!name.Equals(Singleton<GameManager>.Instance.userInfo.username))
        {
            txt_chat_content.text += "<color=#FFC900FF>" + name + ":</color> <color=#" + ColorUtility.ToHtmlStringRGBA(_txtColor) + ">" + message + "</color> \n";
        }
        else
        {
            txt_chat_content.text += "<color=#00FF0063>" + name + ":</color> <color=#" + ColorUtility.ToHtmlStringRGBA(_txtColor) + ">" + message + "</color>  \n";
        }
        // A normalized position of (0,0) is the bottom of the scroll view, which keeps the newest
        // line in sight.
        scr.normalizedPosition = new Vector2(0, 0);
    }

    public void OnShowOneChat(string name, string ndChat, Color _color)
    {
        // Unlike the log, the preview is overwritten, so it only ever holds the latest line.
        if (txtSingleChat != null)
        {
            if (!name.Equals(Singleton<GameManager>.Instance.userInfo.username))
            {
                txtSingleChat.text = "<b><color=#FFC900FF>" + name + ":</color> " + ndChat + "</b>\n";
            }
            else
            {
                txtSingleChat.text = "<b><color=#00FF0063>" + name + ":</color> " + ndChat + "</b>\n";
            }
        }

        if (player_views.Length > 0)
        {
            // Every seat whose player has this username gets the bubble, and empty seats with no
            // player are skipped. The banker seat is checked separately below.
            foreach (var item in player_views)
            {
                if (item.player != null)
                {
                    if (item.player.playerInfo.username.Equals(name))
                    {
                        item.ShowChat(ndChat, _color);
                    }
                }
            }
        }

        if (banker != null)
        {
            if (banker.player != null)
            {
                if (banker.player.playerInfo.username.Equals(name))
                {
                    banker.ShowChat(ndChat, _color);
                }
            }
        }

        scr.normalizedPosition = new Vector2(0, 0);
    }
}

#endregion

public class PlayerChatView : MonoBehaviour
{
    float time_show;
    public Text txtChat;

    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
    }
    void Start()
    {
        gameObject.SetActive(false);
        // A bubble placed left of its parent's origin is turned 180° around Y. The text is turned
        // again so that it still reads normally inside the mirrored bubble.
        if (gameObject.transform.localPosition.x < 0)
        {
            gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.eulerAngles.x, -180, gameObject.transform.eulerAngles.z);
            txtChat.transform.localEulerAngles = new Vector3(txtChat.transform.localEulerAngles.x, -180, txtChat.transform.localEulerAngles.z);
        }
        // Moved to the end of its parent's children so that it draws over its siblings.
        this.transform.SetAsLastSibling();
    }

    void Update()
    {
    }

    public void ShowPlayerChat(string ndChat, Color _txtColor)
    {
        time_show = 200;
        txtChat.text = ndChat;
        txtChat.GetComponent<Text>().color = _txtColor;
        // The object is activated before the coroutine starts, because Unity cannot start a
        // coroutine on an inactive GameObject.
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideChat());
    }

    IEnumerator HideChat()
    {
        // Each call to ShowPlayerChat stops the previous timer, so the newest line shows 5 s.
        yield return new WaitForSeconds(5);
        gameObject.SetActive(false);
    }
}
