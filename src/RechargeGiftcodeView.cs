/*
 * Gift code popup: Accept requires a code and passes it to RechargeManager.OnRechargeCard as the
 * card number, with an empty serial and type "IP", the type for which the card popup skips the
 * serial.
 */
using UnityEngine;
using UnityEngine.UI;

public class RechargeGiftcodeView : PopupBase
{
    public InputField txtNumber;
    public Button btnAccept;

    public override string uiName
    {
		get { return "ui_recharge_giftcode"; }
    }

    public override void Start()
    {
        base.Start();

        btnAccept.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(txtNumber.text))
            {
                UIManager.Instance.ShowMessage("Hãy nhập mã Giftcode!");
                return;
            }

            ManagerSingleton<RechargeManager>.Instance.OnRechargeCard(txtNumber.text,string.Empty,"IP");
        });
    }
}
