using MVC.entrance.gate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of BuddyView: a friend (type 1) or a friend request (type 0) with name, level, exp and
/// avatar. A tap on a request accepts it (a friend request back), takes the row away and, once the
/// server has added the friend, asks for the request list again.
/// </summary>
public class BuddyItem : MonoBehaviour
{
    public Text txtName;
    public Text txtLevel;
    public Text txtExp;
    public RawImage imgAvatar;

    public int type;
    public int index;
    public string username;
    public BuddyView view;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (type == 0)
            {
                ManagerSingleton<BuddyManager>.Instance.AddFriend(username, () => Gate.instance.sendNotification(BuddyMediator.GET_REQUEST_FRIEND));
                view.listRequestFriend.Remove(username);
                Destroy(gameObject);
            }
        });
    }

    public void SetData(BuddyModel model)
    {
        username = model.username;
        txtName.text = model.username;
        txtLevel.text = model.level;
        txtExp.text = Utility.Convert.Chip(model.exp);
        ServerWeb.GetImageFromUrl(model.avatar, null, (Texture texture) =>
        {
            if (texture != null && !imgAvatar.IsDestroyed())
            {
                imgAvatar.texture = texture;
            }
        });
    }
}
