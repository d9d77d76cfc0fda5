// Stand-in for the billing/SMS plug-in (cross-store in-app purchases and the SMS composer), a billing
// stand-in holding only what the game calls. Init connects successfully; every purchase is answered
// unpaid (BillingResult.isSuccess false on the Android path, IOSStoreKitResult failed on iPhone);
// IsProductPurchased is false. Only a test may set UM_InAppPurchaseManager.TestAnswersPaid to have
// purchases answered paid; no run or setting touches it. The SMS composer prints "SMS to NUMBER: TEXT".
using System;
using System.Collections.Generic;
using UnityEngine;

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
        if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
    }

    public bool IsProductPurchased(string id) { return false; }

    /// <summary>Answers at once through the store of the platform: iPhone's, else Android's.</summary>
    public void Purchase(string id)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer) IOSInAppPurchaseManager.Answer(id, TestAnswersPaid);
        else AndroidInAppPurchaseManager.Answer(id, TestAnswersPaid);
    }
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
            result.purchase = new GooglePurchaseTemplate { SKU = sku, orderId = "TEST." + time, token = "test-token", signature = "test",
                time = time, originalJson = "{\"orderId\":\"TEST." + time + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"test-token\"}" };
        }
        if (ActionProductPurchased != null) ActionProductPurchased(result);
    }
}

// iPhone store

public class ISN_Error
{
    public ISN_Error(int code, string description) { Code = code; Description = description; }
    public int Code { get; private set; }
    public string Description { get; private set; }
}

public class ISN_Result
{
    public ISN_Result(bool succeeded, ISN_Error error = null) { IsSucceeded = succeeded; Error = error; }
    public bool IsSucceeded { get; private set; }
    public ISN_Error Error { get; private set; }
}

public class IOSStoreKitResult : ISN_Result
{
    public IOSStoreKitResult(string productIdentifier, bool succeeded)
        : base(succeeded, succeeded ? null : new ISN_Error(2, "Payment failed"))
    {
        ProductIdentifier = productIdentifier;
        Receipt = succeeded ? "test-receipt" : string.Empty;
    }
    public string ProductIdentifier { get; private set; }
    public string Receipt { get; private set; }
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

    internal static void Answer(string id, bool paid)
    {
        if (OnTransactionComplete != null) OnTransactionComplete(new IOSStoreKitResult(id, paid));
    }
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
