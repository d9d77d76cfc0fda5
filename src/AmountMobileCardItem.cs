/*
 * Represents one card denomination button. A click stores its card type and amount on the shared
 * GiftView, then opens an eDoiThe confirm dialog whose acceptance GiftView turns into the exchange
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmountMobileCardItem : MonoBehaviour
{
    public RawImage logo;
    public Text txtAmount;
    public Text txtAmountCard;
    public RawImage imgMoneyInGame;
    public string nametype;
    public string amount;
    public GiftView view;
	// Use this for initialization
	void Start ()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            DoiThe();
        });
	}

    // Update is called once per frame
    void Update ()
    {
	
	}

    private void DoiThe()
    {
        view.typeCard = nametype;
        view.amoutCard = amount;
        UIManager.Instance.ShowConfirm(eDialogSureType.eDoiThe, "Bạn có muốn đổi thẻ "+ nametype + " "+amount + " không?");
    }
}
