/*
 * One selectable row in an invite list, showing a name, a balance and an avatar loaded from a URL;
 * clicking the row toggles its highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteItem : MonoBehaviour {
    public Text txtUserName;
    public RawImage ImgAvatar;
    public Text txtMoney;
    /// <summary>
    /// True while the row's own Image is shown; OnClick flips the two together.
    /// </summary>
    public bool isSelect;
    public GameObject isWP;
    public GameObject isElse;
    void Awake()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() => { OnClick();});
    }

    void Start()
    {

    }

    void OnClick()
    {
        // The Image's visibility decides the new state: a shown image becomes hidden and
        // unselected, and a hidden one becomes shown and selected.
        if (GetComponent<Image>().isActiveAndEnabled)
        {
            isSelect = false;
        }
        else
        {
            isSelect = true;
        }
        GetComponent<Image>().enabled = isSelect;
    }

    void Update()
    {
    }

    public void SetData(string userName,long money, string avatar)
    {      
        isWP.SetActive(false);
        isElse.SetActive(true);
        ImgAvatar.transform.parent.GetComponent<Mask>().enabled = true;
        txtUserName.text = userName;
        // The balance is written as raw digits, with no chip formatting.
        txtMoney.text = money.ToString();

        // An empty avatar string keeps the current texture. Otherwise the texture is set later,
        // when the download callback runs.
        if (avatar != string.Empty)
        {
            ServerWeb.GetImageFromUrl(avatar, null, (texture) =>
            {
                ImgAvatar.texture = texture;
            });
        }
    }
}
