using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Static store references are shared by every instance. inst is the single instance used by the
/// rest of the game.
/// </summary>
public class Purchaser : IStoreListener {
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// The store product id for the unlock; kUnlock is registered with the builder and compared in
    /// every purchase path.
    /// </summary>
    public static string kUnlock = "com.example.stepmother_unlock";

    /// <summary>
    /// Skipped once OnInitialized has stored the controller, so repeated calls do not initialize
    /// again.
    /// </summary>
    public void Start() {
        // If we haven't set up the Unity Purchasing reference
        if(m_StoreController == null) {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() {
        // If we have already connected to Purchasing ...
        if(IsInitialized()) {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Registered as NonConsumable, so the store keeps a receipt that later launches and
        // restores can check.
        builder.AddProduct(kUnlock,ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize (this, builder);
    }

    private bool IsInitialized() {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// -1 means the preference has not been read yet. After the first read the static cache is
    /// used, and the setter writes both the cache and PlayerPrefs.
    /// </summary>
    private static int _isUnlockBought = -1;
    public static bool isUnlockBought {
        get {
            if (_isUnlockBought == -1) {
                _isUnlockBought = PlayerPrefs.GetInt("isUnlockBought",0);
            }
            return _isUnlockBought == 1;
        }
        set {
            _isUnlockBought = value == true ? 1 : 0;
            PlayerPrefs.SetInt("isUnlockBought",_isUnlockBought);
        }
    }
    private Purchaser() {
        
    }
    private static Purchaser _inst = null;
    public static Purchaser inst {
        get {
            if (_inst == null) {
                _inst = new Purchaser();
            }
            return _inst;
        }
    }
    public void BuyUnlock() {
        BuyProductID(kUnlock);
    }
    public void BuyConsumable() {
    }
    public void BuyNonConsumable() {
    }
    public void BuySubscription() {
    }

    private void BuyProductID(string productId)
    {
        // Any id other than kUnlock only logs; no state changes.
        if (productId == kUnlock) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", productId));
            isUnlockBought = true;
            GoogleMobileAdsStepmotherScript.HideBanner();
        }
        else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", productId));
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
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
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result.ToString() + ". If no further messages, no purchases available to restore.");
                if (result) {
                    // The unlock is only granted when the store product still holds a receipt
                    // after the restore reports success.
                    if (isUnlockHasReceipt()) {
                        isUnlockBought = true;
                        GoogleMobileAdsStepmotherScript.HideBanner();
                    }
                }
                else {
                    Debug.Log("RestoreTransactions result is False");
                }
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // Checking the receipt on every initialization re-applies an earlier purchase, for example
        // after a reinstall that cleared PlayerPrefs.
        if (isUnlockHasReceipt()) {
            isUnlockBought = true;
            GoogleMobileAdsStepmotherScript.HideBanner();
        }
    }
    /// <summary>
    /// Any missing link (controller, product collection or product) counts as no receipt.
    /// </summary>
    private bool isUnlockHasReceipt() {
        if (m_StoreController != null) {
            ProductCollection products = m_StoreController.products;
            if (products != null) {
                Product p = products.WithID(kUnlock);
                if (p != null) {
                    return p.hasReceipt;
                }
            }
        }
        return false;
    }
    public void OnInitializeFailed(InitializationFailureReason error) {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Complete tells the store the purchase is handled. Pending makes the store deliver the
    /// purchase again on a later launch, so an unknown product is never dropped silently.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // The unlock product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kUnlock, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The flag is stored before the banner is hidden, matching the order of the other
            // unlock paths.
            isUnlockBought = true;
            GoogleMobileAdsStepmotherScript.HideBanner();
            return PurchaseProcessingResult.Complete;
        }
        // Or ... an unknown product has been purchased by this user.
        else 
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating that the application needs to be reminded of this purchase at next app launch.
        return PurchaseProcessingResult.Pending;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
