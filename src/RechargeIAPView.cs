/*
 * In-app purchase popup: Awake registers RechargeIAPMediator under 20u and OnDestroy removes it,
 * and when notification 185u arrives SetData adds one row per product from
 * UM_InAppPurchaseManager.
 */
using UnityEngine;
using UnityEngine.UI;
using MVC.entrance.gate;

public class RechargeIAPView : PopupBase
{
    public Transform grid;

    public GameObject iapItem;


    public override string uiName
    {
        get { return "ui_recharge_inapp"; }
    }

    // Use this for initialization
    void Awake()
    {
        Utility.ChangeFontInObject(gameObject);
        Gate.instance.registerMediator(new RechargeIAPMediator(this, 20u));
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Gate.instance.removeMediator(20u);
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    public void SetData()
    {
        // Rows are appended without clearing the grid, so each call adds the full product list
        // again; the scale is reset after SetParent, which keeps the world scale.
        foreach (var product in SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts)
        {
            GameObject newItem = Instantiate(iapItem);
            newItem.GetComponent<RechargeIAPItem>().SetData(product);
            newItem.transform.SetParent(grid);
            newItem.SetActive(true);
            newItem.transform.localScale = new Vector3(1,1,1);
        }
    }
}
