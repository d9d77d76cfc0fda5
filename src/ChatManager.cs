/*
 * Sends chat text to the server as a public message request.
 */
using Sfs2X.Requests;

public class ChatManager : ManagerSingleton<ChatManager>
{
    public ChatManager()
    {
    }

    public void SendChat(string nd_chat)
    {
        NetworkEngine.SendMessage(new PublicMessageRequest(nd_chat));
    }
}
