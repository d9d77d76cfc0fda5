/*
 * One expandable card-type row. SetData fills its name and builds one AmountMobileCardItem per
 * denomination under parent, and a click toggles the denomination panel, swapping the background
 * sprite and turning the arrow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftItem : MonoBehaviour
{
    public GameObject arrow;
    public GameObject parent;
    public GameObject uiMenhGia;
    public GameObject itemPrefab;
    public Text txtCardName;
    public Sprite sprNormal;
    public Sprite sprShowDetail;
    MobileCardModel model;
    public GiftView view;
    // Use this for initialization
    void Start ()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowDetail();
        });
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void ShowDetail()
    {
        if(uiMenhGia.activeSelf)
        {
            uiMenhGia.SetActive(false);
            GetComponent<Image>().sprite = sprNormal;
            // Zero rotation marks the collapsed state, and -90 on z the expanded one.
            arrow.transform.eulerAngles = Vector3.zero;
        }
        else
        {
            uiMenhGia.SetActive(true);
            GetComponent<Image>().sprite = sprShowDetail;
            arrow.transform.eulerAngles = new Vector3(0, 0, -90);
        }
    }

    public void SetData(MobileCardModel model, int index)
    {
        this.model = model;
        txtCardName.text = model.type;

        for (int i = 0; i < model.amounts.Count; i++)
        {
            GameObject go = GameObject.Instantiate(itemPrefab);
            AmountMobileCardItem cardItem = go.GetComponent<AmountMobileCardItem>();
            // The chip value is the denomination times exchange_rate; for example, 50000 at rate 2
            // gives 100000 before Utility.Convert.Chip formats it.
            cardItem.txtAmount.text = Utility.Convert.Chip(Convert.ToInt32(model.amounts[i]) * model.exchange_rate);
            cardItem.txtAmountCard.text = Utility.Convert.Chip(model.amounts[i].ToString());
            cardItem.nametype = model.type;
            cardItem.view = view;
            cardItem.amount = model.amounts[i].ToString();
            // The logo arrives asynchronously, so the callback checks that the RawImage still
            // exists before setting its texture and native size.
            ServerWeb.GetImageFromUrl(model.url, null, (Texture texture) =>
            {
                if(!cardItem.logo.IsDestroyed())
                {
                    cardItem.logo.texture = texture;
                    cardItem.logo.SetNativeSize();
                }
            });
            go.transform.SetParent(parent.transform);

        }
        // Only the first card in the list starts expanded.
        if(index == 0)
        {
            ShowDetail();
        }
    }
}
