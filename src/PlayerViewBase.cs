using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat at a table: the player sitting there (null when empty), his name, and the chat bubble
/// that ChatView shows over the seat of a message's sender.
/// </summary>
public class PlayerViewBase : MonoBehaviour
{
    public Text txtName;
    public PlayerChatView chatView;

    public IPlayer player { get; private set; }

    public void SetPlayer(IPlayer _player)
    {
        player = _player;
        txtName.text = player != null ? player.playerInfo.username : string.Empty;
    }

    public void ShowChat(string ndChat, Color color)
    {
        chatView.ShowPlayerChat(ndChat, color);
    }
}
