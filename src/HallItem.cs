using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game tile of the hall (a gift item in GiftView, where its button is disabled): its name and
/// logo. A tap on a game remembers it as the chosen game and opens its lobby.
/// </summary>
public class HallItem : MonoBehaviour
{
    public Text txtName;
    public RawImage imgLogo;
    public HallRoomModel model;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.Instance.hallScenceSelect = model;
            GameManager.Instance.LoadLevel(ESceneName.Lobby);
        });
    }

    public void SetData(HallRoomModel data)
    {
        model = data;
        txtName.text = data.name;
        ServerWeb.GetImageFromUrl(data.logo, null, (Texture texture) =>
        {
            // The download can finish after the tile was destroyed.
            if (texture != null && !imgLogo.IsDestroyed())
            {
                imgLogo.texture = texture;
            }
        });
    }
}
