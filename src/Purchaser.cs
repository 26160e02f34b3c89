using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Assertions;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Singleton store listener. One instance lives across scene loads and keeps the store controller
/// in static fields, so a second component never re-initializes purchasing.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    private string _payload;
    // The Unity Purchasing system.
    private static IStoreController m_StoreController;
    // The store-specific Purchasing subsystems.
    private static IExtensionProvider m_StoreExtensionProvider;

    private static Purchaser instance;
    /// <summary>
    /// Lazily creates a host GameObject if nothing is in the scene yet; Awake on that new component
    /// then registers it and keeps it across scene loads.
    /// </summary>
    public static Purchaser Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Purchaser");
                instance = go.AddComponent<Purchaser>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Debug.LogWarning("A singleton already exists! Destroying new one.");
            // Only this component is destroyed, not its GameObject, so whatever else is on that
            // object stays.
            Destroy(this);
        }
    }

    public void Init()
    {

    }

    /// <summary>
    /// The controller is static, so a later instance skips setup once the first one has
    /// initialized.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Every identifier registered here must match the store's product id exactly, or the product
    /// comes back unavailable and BuyProductID shows popup 22.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        builder.AddProduct(kDiaDouble110, ProductType.Consumable);
        builder.AddProduct(kDiaDouble550, ProductType.Consumable);
        builder.AddProduct(kDiaDouble1100, ProductType.Consumable);
        builder.AddProduct(kDiaDouble2750, ProductType.Consumable);
        builder.AddProduct(kDiaDouble5500, ProductType.Consumable);
        builder.AddProduct(kDiaDouble11000, ProductType.Consumable);

        builder.AddProduct(kDia110, ProductType.Consumable);
        builder.AddProduct(kDia550, ProductType.Consumable);
        builder.AddProduct(kDia1100, ProductType.Consumable);
        builder.AddProduct(kDia2750, ProductType.Consumable);
        builder.AddProduct(kDia5500, ProductType.Consumable);
        builder.AddProduct(kDia11000, ProductType.Consumable);

        builder.AddProduct(kSpeed2for1day, ProductType.Consumable);
        builder.AddProduct(kPowerup10for1day, ProductType.Consumable);
        builder.AddProduct(kSpeed2for1week, ProductType.Consumable);

        builder.AddProduct(kPackageBeginner, ProductType.Consumable);
        builder.AddProduct(kPackageMiddle, ProductType.Consumable);
        builder.AddProduct(kPackageHigh, ProductType.Consumable);

        builder.AddProduct(kPackageHuman, ProductType.Consumable);
        builder.AddProduct(kPackageOrc, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        // The payload is cleared at setup and is passed to the backend log in ProcessPurchase.
        _payload = string.Empty;
    }

    private static string kDiaDouble110 = "com.daltatia.infimercs.diadouble110";
    private static string kDiaDouble550 = "com.daltatia.infimercs.diadouble550";
    private static string kDiaDouble1100 = "com.daltatia.infimercs.diadouble1100";
    private static string kDiaDouble2750 = "com.daltatia.infimercs.diadouble2750";
    private static string kDiaDouble5500 = "com.daltatia.infimercs.diadouble5500";
    private static string kDiaDouble11000 = "com.daltatia.infimercs.diadouble11000";

    private static string kDia110 = "com.daltatia.infimercs.dia110";
    private static string kDia550 = "com.daltatia.infimercs.dia550";
    private static string kDia1100 = "com.daltatia.infimercs.dia1100";
    private static string kDia2750 = "com.daltatia.infimercs.dia2750";
    private static string kDia5500 = "com.daltatia.infimercs.dia5500";
    private static string kDia11000 = "com.daltatia.infimercs.dia11000";

    private static string kSpeed2for1day = "com.daltatia.infimercs.speed2for1day";
    private static string kPowerup10for1day = "com.daltatia.infimercs.powerup10for1day";
    private static string kSpeed2for1week = "com.daltatia.infimercs.speed2for1week";

    private static string kPackageBeginner = "com.daltatia.infimercs.packagelow";
    private static string kPackageMiddle = "com.daltatia.infimercs.packagemiddle";
    private static string kPackageHigh = "com.daltatia.infimercs.packagehigh";

    private static string kPackageHuman = "com.daltatia.infimercs.packagehuman";
    private static string kPackageOrc = "com.daltatia.infimercs.packageorc";

    /// <summary>
    /// Does not start the store purchase itself. It asks the backend for a shop payload first, and
    /// the purchase starts through BuyProductID.
    /// </summary>
    public void BuyPurchase_ByIndex(int shopIndex)
    {
        BTLambdaAPI.Instance.CallStartShopPayload(shopIndex);
    }

    /// <summary>
    /// Without an initialized store it shows popup 23 and never throws; an unknown or unavailable
    /// product id shows popup 22.
    /// </summary>
    public void BuyProductID(string payload, string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", productId));
                    m_StoreController.InitiatePurchase(productId);
                }
                else
                {
                    //구매 제품 선택 오류(22 ) : 구매 제품 선택 오류 입니다. 다시 선택해 주세요
                    PopupManager.Instance.Show(POPUP.COMMON, 0, 22);
                }
            }
            else
            {
                //환불 오류(23) : 구매중 오류가 발생 하였습니다. 다시 시도해 주세요
                PopupManager.Instance.Show(POPUP.COMMON, 0, 23);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception during BuyProductID. " + e);
            //환불 오류(23) : 구매중 오류가 발생 하였습니다. 다시 시도해 주세요
            PopupManager.Instance.Show(POPUP.COMMON, 0, 23);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Only reached on iPhone or macOS players, where the Apple extension is expected to
            // exist.
            IAppleExtensions extension = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            extension.RestoreTransactions((result) => {
            });
        }
    }

    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// PurchasingUnavailable maps to popup 32; every other reason, including NoProductsAvailable,
    /// maps to 33.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.

        // 스토어(32) : 스토어 초기화 실패 입니다.
        // 스토어(33) : 결제 초기화 실패 입니다.
        switch (error)
        {
            case InitializationFailureReason.PurchasingUnavailable:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 32);
                break;
            case InitializationFailureReason.NoProductsAvailable:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 33);
                break;
            default:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 33);
                break;
        }

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Every path returns Complete, so the store treats the transaction as finished even when
    /// validation or parsing fails. Nothing is retried on the next launch.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        Debug.Log("args.purchasedProduct.metadata.localizedPrice : " + args.purchasedProduct.metadata.localizedPrice);

        // Validation uses the embedded Google Play and Apple tangle data plus the running bundle
        // identifier; receipts signed for another app fail validation.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        try {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // Only the first receipt is used. On Apple a receipt can hold several products, so the
            // others are ignored.
            var purchaseReceipt = result[0];

            var googleReceipt = purchaseReceipt as GooglePlayReceipt;
            // A Google receipt for a different package is completed silently, with no analytics
            // and no backend log.
            if (googleReceipt != null && !string.Equals(googleReceipt.packageName, "com.daltatia.infimercs", StringComparison.Ordinal))
            {
                return PurchaseProcessingResult.Complete;
            }

            if (args.purchasedProduct.receipt != null)
            {
                IDictionary dictionary = null;
                try
                {
                    // Unity IAP wraps the store receipt as JSON with a Payload field. On Google
                    // that Payload is itself JSON holding "json" and "signature", and the inner
                    // json carries purchaseTime.
                    dictionary = (IDictionary)MiniJSON.Json.Deserialize(args.purchasedProduct.receipt);

                    // Receipts without a Payload key are completed without analytics or a backend
                    // log.
                    if (dictionary.Contains("Payload"))
                    {
                        var wrapper = (string)dictionary["Payload"];

                        IDictionary receiptBody = (IDictionary)MiniJSON.Json.Deserialize(wrapper);

                        string json = (string)receiptBody["json"];
                        string signature = (string)receiptBody["signature"];
                        IDictionary JsonDictionary = (IDictionary)MiniJSON.Json.Deserialize(json);

                        // purchaseTime is read as an object and turned into a string, so any
                        // numeric form reaches the backend as text.
                        object purchaseTimeObj = JsonDictionary["purchaseTime"];

                        // 구매한 시간 Transaction time.
                        string purchaseTime = System.Convert.ToString(purchaseTimeObj);

                        //Metadata //구매자의 ISO통화코드 금액 정보.
                        Analytics.Transaction(args.purchasedProduct.definition.id, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);

                        // The final bool argument is always false on this path.
                        BTLambdaAPI.Instance.CallStartShopLog(_payload, purchaseReceipt.productID, purchaseTime, false);
                    }
                }
                catch (Exception exception)
                {
                    // Any cast or missing-key error in the nested parse lands here and still
                    // completes the purchase.
                    Debug.LogError(" receipt Json.Deserialize Faill :" + exception);
                    return PurchaseProcessingResult.Complete;
                }
            }
        }
        catch (IAPSecurityException) {
            // A failed signature check only logs. No popup is shown and the purchase is still
            // completed below.
            Debug.LogError("Invalid receipt, not unlocking content");
        }

        return PurchaseProcessingResult.Complete;
    }

    //결제 성공 하였을때.
    public void ProvideProductID(int shopIndex)
    {
        // Grants the goods for this shop index and then plays the purchase effect popup.
        BTGameController.Instance.m_shopC.ProvideProducts(shopIndex);

        // 결재 성공.
        PopupManager.Instance.Show(POPUP.FX_PURCHASE, 0, shopIndex);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.

        if (failureReason == PurchaseFailureReason.PurchasingUnavailable)
        {
            // PurchasingUnavailable also matches the switch below, so that reason shows popup 19
            // and then popup 28.
            PopupManager.Instance.Show(POPUP.COMMON, 0, 19);
        }

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: {0}, PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        switch (failureReason)
        {
            case PurchaseFailureReason.ExistingPurchasePending:
                //"결제 실패 : 구매 확인 후 다시 시도해 주세요";
                PopupManager.Instance.Show(POPUP.COMMON, 0, 25);
                break;
            case PurchaseFailureReason.PaymentDeclined:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 26);
                break;
            case PurchaseFailureReason.ProductUnavailable:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 27);
                break;
            case PurchaseFailureReason.PurchasingUnavailable:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 28);
                break;
            case PurchaseFailureReason.SignatureInvalid:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 29);
                break;
            case PurchaseFailureReason.UserCancelled:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 30);
                break;
            default:
                PopupManager.Instance.Show(POPUP.COMMON, 0, 31);
                break;
        }
    }
}
