using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Singleton store listener for Unity IAP. It registers six non-consumable products, copies their
/// receipts into PlayerPrefsSystem flags at startup, and forwards completed purchases to a single
/// stored callback.
/// </summary>
public class IAPSystem : SingletonMono<IAPSystem>, IStoreListener
{
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;
    private AfterBuyIAP AfterBuyIAPEvent;

    // General product identifiers for the non-consumable products.
    // use the Editor IAP Catalog, or Google Play Developer Console / iTunes Connect, to define the
    // purchase inventory.
    public const string kProductIDdouble1 = "double1";
    public const string kProductIDdouble2 = "double2";
    public const string kProductIDdouble3 = "double3";

    // S02
    public const string kProductIDdouble1_s2 = "double1b";
    public const string kProductIDdouble2_s2 = "double2b";
    public const string kProductIDdouble3_s2 = "double3b";

    /// <summary>
    /// Initialization starts here, not in Start, so that CheckIsReceipt has a store to wait on. The
    /// null check keeps a second Awake from calling Initialize again.
    /// </summary>
    void Awake()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    void Start()
    {
        StartCoroutine(CheckIsReceipt());
    }

    /// <summary>
    /// Runs once per launch. The loop ends only after OnInitialized has stored the controller. If
    /// initialization fails, it keeps yielding every frame and the flags below are never written.
    /// </summary>
    IEnumerator CheckIsReceipt()
    {
        //Wait for IAP Initialized
        while (m_StoreController == null && !IsInitialized())
        {
            yield return null;
        }

        //Get if is Buy
        PlayerPrefsSystem.Is2TimesProfit = ProductHasReceipt(kProductIDdouble1);
        PlayerPrefsSystem.Is4TimesProfit = ProductHasReceipt(kProductIDdouble2);
        PlayerPrefsSystem.Is8TimesProfit = ProductHasReceipt(kProductIDdouble3);

        // S02
        PlayerPrefsSystem.Is2TimesProfit_S2 = ProductHasReceipt(kProductIDdouble1_s2);
        PlayerPrefsSystem.Is4TimesProfit_S2 = ProductHasReceipt(kProductIDdouble2_s2);
        PlayerPrefsSystem.Is8TimesProfit_S2 = ProductHasReceipt(kProductIDdouble3_s2);
    }

    /// <summary>
    /// The six IDs added here must match the products defined in the store and the IDs checked in
    /// CheckIsReceipt and ProcessPurchase. An ID missing here gets no receipt and cannot be bought.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add the products to sell / restore by way of their identifiers.
        builder.AddProduct(kProductIDdouble1, ProductType.NonConsumable);
        builder.AddProduct(kProductIDdouble2, ProductType.NonConsumable);
        builder.AddProduct(kProductIDdouble3, ProductType.NonConsumable);

        // S02
        builder.AddProduct(kProductIDdouble1_s2, ProductType.NonConsumable);
        builder.AddProduct(kProductIDdouble2_s2, ProductType.NonConsumable);
        builder.AddProduct(kProductIDdouble3_s2, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so checking both never disagrees with
    /// checking one.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Only one callback is kept. A second call before the store answers replaces the first, and
    /// whichever call is latest gets notified. When not initialized, the callback is not stored and
    /// the caller receives no signal.
    /// </summary>
    public void BuyProductID(string productId, AfterBuyIAP afterBuyIAP)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // The callback is stored before the availability check, so a failed lookup still
            // replaces any earlier callback.
            AfterBuyIAPEvent = afterBuyIAP;

            // If the look up found a product for this device's store and that product is ready to be sold ...
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting for initialization or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ...
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases
                // are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Returns false before initialization and for IDs not registered in InitializePurchasing.
    /// </summary>
    public bool ProductHasReceipt(string productID)
    {
        if (m_StoreController == null)
        {
            return false;
        }

        Product product = m_StoreController.products.WithID(productID);

        return product != null && product.hasReceipt;
    }

    /// <summary>
    /// Before initialization this returns the literal label "Buy" rather than a price. After
    /// initialization productID must be one registered in InitializePurchasing, because the result
    /// of WithID is used without a null check.
    /// </summary>
    public string ProductPrice(string productID)
    {
        if (m_StoreController == null)
        {
            return "Buy";
        }

        Product product = m_StoreController.products.WithID(productID);

        return product.metadata.localizedPriceString;
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The references stay null after this, so BuyProductID and RestorePurchases only log,
    /// ProductHasReceipt returns false and ProductPrice returns "Buy".
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Every recognised ID runs the same callback, which is not told which product was bought.
    /// Apple restores also arrive here, and they invoke whatever callback was last stored. No
    /// PlayerPrefsSystem flag is set here; the flags only follow receipts at the next
    /// CheckIsReceipt. Complete is returned even for unknown IDs, so the store never redelivers
    /// them.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A non-consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDdouble1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if(AfterBuyIAPEvent != null)
            {
                AfterBuyIAPEvent();
            }
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDdouble2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (AfterBuyIAPEvent != null)
            {
                AfterBuyIAPEvent();
            }
        }
        // Or ... another non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDdouble3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (AfterBuyIAPEvent != null)
            {
                AfterBuyIAPEvent();
            }
        }

        // S02
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDdouble1_s2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (AfterBuyIAPEvent != null)
            {
                AfterBuyIAPEvent();
            }
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDdouble2_s2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (AfterBuyIAPEvent != null)
            {
                AfterBuyIAPEvent();
            }
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDdouble3_s2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (AfterBuyIAPEvent != null)
            {
                AfterBuyIAPEvent();
            }
        }

        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// The stored callback is neither invoked nor cleared, so a later successful purchase still
    /// calls it.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
