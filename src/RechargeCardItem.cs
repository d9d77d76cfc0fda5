/*
 * One selectable card type in the recharge grid: SetData fills it, and a click sends notification
 * 189u carrying this item, which RechargeCardMediator passes to RechargeCardView.OnSelectCardType.
 */
using UnityEngine;
using UnityEngine.UI;
using MVC.entrance.gate;

public class RechargeCardItem : MonoBehaviour
{
    [HideInInspector]
    public string typeCard;
    public RawImage img;
    public Text txtTitle;
    public float ratio;
    /// <summary>
    /// Selection highlight, hidden in Start and toggled by OnSelectCardType.
    /// </summary>
    public GameObject obj;
    // Use this for initialization
    void Start()
    {
        obj.SetActive(false);
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // An item that was never given data has no type and ignores clicks.
            if (!string.IsNullOrEmpty(typeCard))
            {
                Gate.instance.sendNotification(189u, this);
            }
        });
    }

    public void SetData(string url, string type)
    {
        typeCard = type;
        txtTitle.text = type;
        ServerWeb.GetImageFromUrl(url, null, (Texture texture) =>
        {
            if (texture != null)
            {
                // The download can finish after the item is gone, so the image is checked before
                // use; the title is hidden only when a texture arrived.
                if (!img.IsDestroyed())
                {
                    img.texture = texture;
                    img.SetNativeSize();
                    txtTitle.gameObject.SetActive(false);
                }
            }
        });
    }
}
