using MVC.entrance.gate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Tai Xiu chip. MiniGameTaiXiuView copies a template per chip value and calls SetData; a tap
/// adds the value to the pending bet.
/// </summary>
public class BtnMoneyScripts : MonoBehaviour
{
    public Text txtMoney;
    public long money;

    public void SetData(long _money)
    {
        money = _money;
        txtMoney.text = Utility.Convert.ChipToK(money);
        // Added here, on the copy: listeners added at runtime are not copied by Instantiate.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Gate.instance.sendNotification(MiniGameTaiXiuMediator.CHOOSE_CHIP, money);
        });
    }
}
