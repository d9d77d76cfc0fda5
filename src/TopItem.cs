using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row: the player's name, the ranked value (already formatted) and the avatar
/// from its URL (none when the URL is empty).
/// </summary>
public class TopItem : MonoBehaviour
{
    public Text txtName;
    public Text txtValue;
    public RawImage imgAvatar;

    public void SetData(string userName, string value, string avatar)
    {
        txtName.text = userName;
        txtValue.text = value;
        if (!string.IsNullOrEmpty(avatar))
        {
            ServerWeb.GetImageFromUrl(avatar, null, (Texture texture) =>
            {
                if (texture != null && !imgAvatar.IsDestroyed())
                {
                    imgAvatar.texture = texture;
                }
            });
        }
    }
}
