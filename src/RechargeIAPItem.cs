/*
 * One in-app product row: SetData shows the price and received amount through Utility.Convert.Chip
 * and keeps the product id, and a click starts the purchase through UM_InAppPurchaseManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RechargeIAPItem : MonoBehaviour {

    public Text txtTitle;
    public Text txtDescription;
    string productId = string.Empty;

    public void SetData(UM_InAppProduct _product)
    {
        txtTitle.text = Utility.Convert.Chip(_product._price) + " VND";
        txtDescription.text = Utility.Convert.Chip(_product.Money_Recive);
        Utility.ShowErrorLog("produc ID" + _product.id);
        productId = _product.id;
    }
    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(()=>
        {
            // The waiting overlay appears before the id check, so a row without a product id shows
            // it and then returns without buying.
            UIManager.Instance.showWaitting(string.Empty, null);
            Utility.ShowErrorLog(" witting 1");
            if (string.IsNullOrEmpty(productId)) {
                return;
            }
            Utility.ShowErrorLog(" witting 2");
            SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(productId);
        });
	}
}
