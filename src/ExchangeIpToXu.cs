/*
 * Lets the player convert a balance into XU by choosing one of seven fixed amounts with a slider.
 * Start shows the balance, sets the slider to the first amount and requests the conversion rate.
 * When the rate comes back, SetValue stores it and fills the labels. OK sends the chosen amount as
 * an EXCHANGE_XU notification. After the server replies, RefreshData reloads the balance and
 * returns the slider to its first step.
 */
using UnityEngine;
using UnityEngine.UI;
using MVC.entrance.gate;
using MVC.interfaces;

public class ExchangeIpToXu : MonoBehaviour
{
    #region Component Variables
    public Button btnOk;

    public InputField inputIP;
    public InputField outputXu;
    public Slider sldMoney;
    public Text txtIP;
    #endregion

    #region Private Variables
    [HideInInspector]
    public float rate;
    long moneySelect;

    /// <summary>
    /// The selectable amounts. The slider value is an index into this array, from 0 to 6.
    /// </summary>
    long[] lstMucDoi = new long[] { 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };
    #endregion

    #region Unity Methods

    void Awake()
    {
        Gate.instance.registerMediator(new ExchangeIpToXuMediator(this));
    }
    void OnDestroy()
    {
        // 37 is the default id of the ExchangeIpToXuMediator registered in Awake.
        Gate.instance.removeMediator(37);
    }

    void Start()
    {
        txtIP.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.money);

        sldMoney.minValue = 0;
        sldMoney.maxValue = lstMucDoi.Length-1;
        sldMoney.transform.parent.GetComponent<Text>().text = Utility.Convert.ChipToK(lstMucDoi[0]);
        moneySelect = lstMucDoi[0];
        btnOk.onClick.AddListener(() => { OnClickOk(); });
        sldMoney.onValueChanged.AddListener(OnSliderChange);

        inputIP.onValueChange.AddListener(OnValueInputChange);

        // The rate stays 0 until the reply reaches SetValue, so XU labels computed before then
        // show 0.
        Gate.instance.sendNotification(ServletRequestFee.GET_TYLE_IP_TO_XU);
    }
    #endregion  

    #region Event Methods
    void OnValueInputChange(string value)
    {
    }


    public void SetValue(float _rate)
    {
        rate = _rate;
        inputIP.GetComponentInChildren<Text>().text = Utility.Convert.Chip(lstMucDoi[0]);
        outputXu.GetComponentInChildren<Text>().text = Utility.Convert.ChipToK(lstMucDoi[0] * rate);
    }
    void OnClosePopUp()
    {
        UIManager.Instance.closeWindow(UIName.UI_EXCHANGE_IP_TO_XU, true);
    }

    void Update()
    {
        
    }
    
    void OnSliderChange(float value)
    {
        // The float value is truncated to an index. Example: 3 selects 100000, and with rate 0.5
        // the XU label is built from 50000.
        moneySelect = lstMucDoi[((int)value)];
        outputXu.GetComponentInChildren<Text>().text = Utility.Convert.ChipToK(moneySelect * rate);
        inputIP.GetComponentInChildren<Text>().text = Utility.Convert.Chip(moneySelect);
        sldMoney.transform.parent.GetComponent<Text>().text = Utility.Convert.ChipToK(moneySelect); 
    }
    
    void OnClickOk()
    {
        Gate.instance.sendNotification(ServletRequestFee.EXCHANGE_XU, moneySelect);
    }
    #endregion

    #region Public Methods
    public void RefreshData()
    {
        txtIP.text = Utility.Convert.Chip(Singleton<GameManager>.Instance.userInfo.money);
        // Slider.value raises onValueChanged only when the value actually changes, so the labels
        // reset through OnSliderChange only if the slider was not already at 0.
        sldMoney.value = 0;
    }
    #endregion
}
