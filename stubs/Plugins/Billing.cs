// Stand-in for the billing/SMS plug-in (cross-store in-app purchases and the SMS composer), a billing
// stand-in holding only what the game calls. Init connects successfully and prints so; every purchase
// is answered unpaid (BillingResult.isSuccess false, through the Android store: the platform is never
// iPhone); IsProductPurchased is false. Only a test may set UM_InAppPurchaseManager.TestAnswersPaid to
// have purchases answered paid; no run or setting touches it. The SMS composer prints "SMS to NUMBER: TEXT".
using System;
using System.Collections.Generic;

#pragma warning disable CS0067 // store events the game subscribes to but that nothing here raises

public class UM_InAppProduct
{
    public string id;
    public string AndroidId;
    public string WP8Id;
    public string IOSId;
    public bool IsConsumable;
    public string _price;
    public string Money_Recive;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UltimateMobileSettings
{
    public static readonly UltimateMobileSettings Instance = new UltimateMobileSettings();
    public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();
}

public class AndroidNativeSettings
{
    public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();
    public List<string> InAppProducts = new List<string>();
}

public class IOSNativeSettings
{
    public static readonly IOSNativeSettings Instance = new IOSNativeSettings();
    public List<string> InAppProducts = new List<string>();
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    /// <summary>Set only by tests: purchases are then answered paid.</summary>
    public static bool TestAnswersPaid;

    public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;

    public bool IsInited { get; private set; }

    public List<UM_InAppProduct> InAppProducts { get { return UltimateMobileSettings.Instance.InAppProducts; } }

    public void Init()
    {
        IsInited = true;
        Console.WriteLine("Billing: connected (every purchase is answered unpaid)");
        if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
    }

    public bool IsProductPurchased(string id) { return false; }

    /// <summary>Answers at once through the Android store (the platform is never iPhone here).</summary>
    public void Purchase(string id) { AndroidInAppPurchaseManager.Answer(id, TestAnswersPaid); }
}

public class UM_Composer : SA_Singleton<UM_Composer>
{
    public void showSMSComposer(string body, string[] recipients)
    {
        Console.WriteLine("SMS to " + string.Join(",", recipients) + ": " + body);
    }
}

// Android store

public class GooglePurchaseTemplate
{
    public string SKU;
    public string packageName;
    public string developerPayload;
    public string orderId;
    public string state;
    public string token;
    public string signature;
    public long time;
    public string originalJson;

    public void SetState(string code) { state = code; }
}

public class BillingResult
{
    public bool isSuccess;
    public GooglePurchaseTemplate purchase;
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionProductPurchased;

    public void Consume(string sku) { }

    internal static void Answer(string sku, bool paid)
    {
        var result = new BillingResult { isSuccess = paid };
        if (paid)
        {
            long time = DateTime.UtcNow.Ticks;
            result.purchase = new GooglePurchaseTemplate { signature = "test",
                originalJson = "{\"orderId\":\"TEST." + time + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"test-token\"}" };
        }
        if (ActionProductPurchased != null) ActionProductPurchased(result);
    }
}

// iPhone store

public class ISN_Error
{
    public int Code { get; }
    public string Description { get; }
}

public class ISN_Result
{
    public bool IsSucceeded { get; }
    public ISN_Error Error { get; }
}

public class IOSStoreKitResult : ISN_Result
{
    public string Receipt { get; }
}

public class IOSStoreKitVerificationResponse
{
    public int status;
    public string originalJSON;
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
    public static event Action<ISN_Result> OnStoreKitInitComplete;
    public static event Action<IOSStoreKitResult> OnTransactionComplete;
    public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;

    public List<string> Products = new List<string>();
}

// Windows Phone store

public class WP8_InAppsInitResult
{
    public bool IsFailed;
}

public class WP8PurchseResponce
{
}

public class WP8InAppPurchasesManager
{
    public static readonly WP8InAppPurchasesManager instance = new WP8InAppPurchasesManager();
    public static event Action<WP8_InAppsInitResult> OnInitComplete;
    public List<string> products = new List<string>();
}
