/*
 * Drives the form that transfers the player's balance to another user. On start it shows the
 * current balance, requests the fee through a GET_FEE notification and draws a three-letter code
 * that the player must retype. Each edit of the amount recomputes the fee and the amount the
 * recipient gets, using the rate set by ShowFee. OK runs local checks in a fixed order; if all of
 * them pass, it hands the transfer to ExchangeIpToUserManager. After a successful reply, the
 * mediator calls RefreshData to clear the form. ExchangeIpToUserMediator, registered in Awake
 * under id 38, routes these notifications between the view and the manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MVC.entrance.gate;
using MVC.interfaces;
using System;

public class ExchangeIpToUser : MonoBehaviour
{
    #region Component Variables
    public Button btnOk;
    public Button btnRefresh;
    public Text txtIP;
    public Text txtFee;
    public Text txtIPAgain;
    public Text lblFee;
    public InputField inputUsername;
    public InputField inputUsernameAgain;
    public InputField inputAmoutMoney;
    public InputField inputReason;
    public InputField inputCapchar;
    public InputField inputCapchar1;
    #endregion

    #region Private Variables
    /// <summary>
    /// Fee rate as a fraction, set by ShowFee from the server reply. It stays 0 until that reply
    /// arrives, so amounts typed earlier show no fee.
    /// </summary>
    [HideInInspector]
    public float fee;
    /// <summary>
    /// The typed amount after parsing, times donviIP. OnClickOk validates and sends this value, not
    /// the raw text.
    /// </summary>
    long moneySelect;
    long moneyNeed;
    /// <summary>
    /// Multiplier applied to the typed amount; at 1, the typed number is the amount itself.
    /// </summary>
    long donviIP = 1;
    #endregion

    #region Unity Methods

    void Awake()
    {
        Gate.instance.registerMediator(new ExchangeIpToUserMediator(this));
    }
    void OnDestroy()
    {
        // 38 matches the default id of ExchangeIpToUserMediator, so this removes the mediator
        // registered in Awake.
        Gate.instance.removeMediator(38);
    }

    void Start()
    {
        txtIP.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.money);
        // The code is redrawn after every OK press, whether or not the checks or the transfer
        // succeed.
        btnOk.onClick.AddListener(() => { OnClickOk();RefreshCapChar(); });
        btnRefresh.onClick.AddListener(() => { RefreshCapChar(); });
        inputAmoutMoney.onValueChange.AddListener(OnValueInputChange);

        Gate.instance.sendNotification(ServletRequestFee.GET_FEE);
        RefreshCapChar();
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so each character is a lowercase
    /// letter from a to y. The three letters are uppercased before display.
    /// </summary>
    public void RefreshCapChar()
    {
        char a = (char)UnityEngine.Random.Range(97, 122);
        char b = (char)UnityEngine.Random.Range(97, 122);
        char c = (char)UnityEngine.Random.Range(97, 122);

        inputCapchar1.text = new string(new char[] { a, b, c }).ToUpper();
    }
    #endregion

    #region Event Methods
    void OnValueInputChange(string value)
    {
        try
        {
            // long.Parse throws on empty or non-numeric text, which lands in the catch;
            // moneySelect then keeps its previous value.
            moneySelect = long.Parse(value) * donviIP;

            // The fee is rounded with Math.Round's default round-to-even rule and then subtracted.
            // Example: 10000 at fee 0.02 gives a fee of 200, leaving 9800 for the recipient.
            moneyNeed = (long)(moneySelect - Math.Round((double)moneySelect * fee));

            txtIPAgain.text = Utility.Convert.Chip(moneyNeed);
            txtFee.text = Utility.Convert.Chip(Math.Round((double)moneySelect * fee));
        }
        catch (Exception)
        {
            txtIPAgain.text = "0";
            txtFee.text = "0";
            Utility.ShowErrorLog("cannot convert empty");
        }
    }

    void OnClosePopUp()
    {
        UIManager.Instance.closeWindow(UIName.UI_EXCHANGE_IP_TO_XU, true);
    }

    void OnClickOk()
    {
        // The checks run in this order and stop at the first failure, each showing its own
        // message: recipient name, repeated name, names match, amount entered, balance, multiple
        // of 1000, code.
        if (string.IsNullOrEmpty(inputUsername.text))
        {
            UIManager.Instance.ShowMessage("Username người nhận không được để trống!");
            return;
        }

        if (string.IsNullOrEmpty(inputUsernameAgain.text))
        {
            UIManager.Instance.ShowMessage("Chưa nhập lại Username người nhận!");
            return;
        }

        if (!inputUsername.text.Equals(inputUsernameAgain.text))
        {
            UIManager.Instance.ShowMessage("Username không khớp!");
            return;
        }

        if (string.IsNullOrEmpty(inputAmoutMoney.text))
        {
            UIManager.Instance.ShowMessage("Hãy nhập số tiền cần chuyển!");
            return;
        }

        if (moneySelect > Singleton<GameManager>.Instance.userInfo.money)
        {
            UIManager.Instance.ShowMessage("Số dư " + ChangeTextIPtoOther.other + " không đủ!");
            return;
        }

        // The whole amount before the fee must be a multiple of 1000: 25000 passes, 25500 does
        // not.
        if (moneySelect % 1000 != 0)
        {
            UIManager.Instance.ShowMessage("Số " + ChangeTextIPtoOther.other + " cần chuyển phải là bội số của 1000 (1000 " + ChangeTextIPtoOther.other + ", 10.000 " + ChangeTextIPtoOther.other + ",...)");
            return;
        }

        // The comparison is case-sensitive against the uppercased code, so lowercase input fails.
        if(!inputCapchar1.text.Equals(inputCapchar.text))
        {
            UIManager.Instance.ShowMessage("Mã xác nhận chưa đúng!");
            return;
        }

        // Sends the gross moneySelect together with the fee rate, not the net amount; the last
        // argument sets the currency to IP.
        ExchangeIpToUserManager.Instance.SendExchangeIpToUser(moneySelect, inputUsername.text, inputReason.text, fee, "IP");
    }
    #endregion

    #region Public Methods
    public void ShowFee(float fee)
    {
        // The rate is shown as a percentage: 0.02 appears as 2%.
        lblFee.text = "Phí giao dịch(" + fee*100 + "%): ";
        this.fee = fee;
    }

    /// <summary>
    /// Runs after a successful transfer: reloads the balance from userInfo and clears every input
    /// except the generated code.
    /// </summary>
    public void RefreshData()
    {
        txtIP.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.money);
        txtIPAgain.text = "0";
        txtFee.text = "0";
        inputReason.text = string.Empty;
        inputUsername.text = string.Empty;
        inputUsernameAgain.text = string.Empty;
        inputAmoutMoney.text = string.Empty;
        inputCapchar.text = string.Empty;
    }
    #endregion
}
/// <summary>
/// Links the transfer form to ExchangeIpToUserManager. GET_FEE starts the fee request,
/// HANDLE_GET_FEE passes the float rate to ShowFee, and HANDLE_EXCHANGE_USER resets the form. A
/// notification does nothing if the view component is not an ExchangeIpToUser.
/// </summary>
public class ExchangeIpToUserMediator : ViewMediator
{
    #region Public Methods
    public ExchangeIpToUserMediator(ExchangeIpToUser view, uint id = 38) : base(id, view)
    {

    }

    public override System.Collections.Generic.IList<uint> listReferNotification()
    {
        return new System.Collections.Generic.List<uint>()
        {
            ServletRequestFee.GET_FEE,
            ServletRequestFee.HANDLE_GET_FEE,
            ServletRequestFee.CHECK_EXCHANGE_USER,
            ServletRequestFee.HANDLE_EXCHANGE_USER,
        };
    }

    public override void handleNotification(INotification notification)
    {
        ExchangeIpToUser view = viewComponent as ExchangeIpToUser;
        if (view != null)
        {
            switch (notification.notifyId)
            {
                case ServletRequestFee.GET_FEE:
                    ExchangeIpToUserManager.Instance.GetFee();
                    break;

                case ServletRequestFee.HANDLE_GET_FEE:
                    // The body must be a boxed float, as OnHandlerGetFee sends it; any other type
                    // fails to unbox.
                    view.ShowFee((float)notification.body);
                    break;

                case ServletRequestFee.EXCHANGE_XU:
                    ExchangeIpToXuManager.Instance.SendExchangeIpToXu((long)notification.body);
                    break;

                case ServletRequestFee.HANDLE_EXCHANGE_USER:
                    view.RefreshData();
                    break;
            }
        }
    }

    #endregion
}
