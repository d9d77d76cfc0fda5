/*
 * Card recharge popup: Start requests the card list with OPEN_POPUP_CHARGE, and SetCardType fills
 * the grid from the reply. Clicking an item selects it through OnSelectCardType, and Accept
 * validates the fields before sending START_RECHARGE_CARD_POPUP. Awake registers the mediator
 * under id 18u and OnDestroy removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using MVC.entrance.gate;
using System.Collections;

public class RechargeCardView : PopupBase
{
    public InputField txtNumber;
    public InputField txtSerial;
    public Button btnAccept;
    public GameObject cardObject;
    public GameObject grid;
    string cardType;
    public Text lblTyle;
    RechargeCardItem current_item;

    public override string uiName
    {
		get { return "ui_recharge_card"; }
    }

    // Use this for initialization
    void Awake()
    {
        Gate.instance.registerMediator(new RechargeCardMediator(this, 18u));
    }

    void SetTyLe(float ratio)
    {
        // Example: ratio 1.5 gives "1:1.5 (100 VND = 150 ...)", with ChangeTextIPtoOther.other
        // appended after the amount.
        lblTyle.text = "Tỷ lệ nạp tiền 1:"+ratio+ " (100 VND = "+ (100 * ratio) + " "+ ChangeTextIPtoOther.other+")";
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Gate.instance.removeMediator(18u);
    }

    public override void Start()
    {
        base.Start();

        Gate.instance.sendNotification(Notification.OPEN_POPUP_CHARGE);

        btnAccept.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(cardType))
            {
                UIManager.Instance.ShowMessage("Bạn chưa chọn loại thẻ!.\n Vui lòng kiểm tra lại!");
                return;
            }

            // The serial may be empty only when the selected item's title is "IP"; current_item is
            // set whenever cardType is, so it is non-null here.
            if (string.IsNullOrEmpty(txtNumber.text) || (!"IP".Equals(current_item.txtTitle.text) && string.IsNullOrEmpty(txtSerial.text) ))
            {
                UIManager.Instance.ShowMessage("Dữ liệu nhập không được trống.\n Vui lòng kiểm tra lại!");
                return;
            }
            // Body order is number, serial, card type.
            Gate.instance.sendNotification(Notification.START_RECHARGE_CARD_POPUP, new object[] { txtNumber.text, txtSerial.text, cardType });
        });

        SetTyLe(ManagerSingleton<RechargeManager>.Instance.exchangeRateCard);
    }

    public void SetCardType(System.Collections.IDictionary data)
    {
        // Each list entry needs "name" and "img". A reply without a list under ServerWeb.DATA does
        // nothing, while null data shows a message. Each call appends rows and never clears the
        // grid.
        if (data != null)
        {
            ArrayList list = data[ServerWeb.DATA] as ArrayList;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {                    
                    Hashtable item = list[i] as Hashtable;
                    string name = item["name"].ToString();
                    string img = item["img"].ToString();
                    GameObject newItem = Instantiate(cardObject);
                    newItem.GetComponent<RechargeCardItem>().SetData(img, name);
                    newItem.transform.SetParent(grid.transform);
                    // Each copy is activated, and its scale is reset because SetParent keeps the
                    // world transform.
                    newItem.SetActive(true);
                    newItem.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
        else {
            UIManager.Instance.ShowMessage("Có lỗi xảy ra!!!");
        }
    }

    public void OnSelectCardType(RechargeCardItem cardItem)
    {
        cardType = cardItem.typeCard;
        if (current_item != null)
        {
            current_item.obj.SetActive(false);
        }
        current_item = cardItem;
        current_item.obj.SetActive(true);

        // For "IP" the serial field's parent container is hidden, matching the Accept check that
        // skips the serial for "IP".
        if ("IP".Equals(current_item.txtTitle.text))
        {
            txtSerial.transform.parent.gameObject.SetActive(false);
        }
        else {
            txtSerial.transform.parent.gameObject.SetActive(true);
        }
    }
}
