/*
 * Wraps Unity IAP. Start registers the product IDs from the two arrays and retries initialization
 * every second until OnInitialized stores the controller and extension provider in static fields.
 * A buy call keeps one result callback and asks the controller to purchase. The callback gets
 * false on an immediate failure or from OnPurchaseFailed, and true from ProcessPurchase. It is
 * cleared after its one call. ProcessPurchase also applies per-product effects through
 * UpdatePurchase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class StoreManager : Singleton<StoreManager>, IStoreListener
{
    public string[] ConsumableProductID;
    public string[] NonConsumableProductID;

    /// <summary>
    /// There is only one pending slot, so a second buy call made before the first resolves replaces
    /// it, and the first callback is never invoked.
    /// </summary>
    private UnityAction<bool> _CallBack;

    /// <summary>
    /// These are static, so an initialized store outlives the instance, and Start skips setup while
    /// the controller is set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;


    private void Start()
    {
        if (m_StoreController == null)
        {
            this.InitializePurchasing();
            // InitCheck first runs after one second and then every second. Once both static fields
            // are set it does nothing; otherwise it starts initialization again, also after
            // OnInitializeFailed, which only logs.
            InvokeRepeating("InitCheck", 1, 1);
        }
    }

    public void InitializePurchasing()
    {
        if (this.IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Both arrays must be assigned; an empty array simply adds no products of that type.
        for (int i = 0; i < ConsumableProductID.Length; i++)
        {
            builder.AddProduct(ConsumableProductID[i], ProductType.Consumable);
        }

        for (int i = 0; i < NonConsumableProductID.Length; i++)
        {
            builder.AddProduct(NonConsumableProductID[i], ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// This only picks the log text in ProcessPurchase. It keeps the value from the latest buy
    /// call, even for purchases that arrive without one.
    /// </summary>
    bool Consumable = true;
    public void BuyConsumable(string productID, UnityAction<bool> callback)
    {
        _CallBack = callback;
        Consumable = true;
        this.BuyProductID(productID);
    }

    public void BuyNonConsumable(string productID, UnityAction<bool> callback)
    {
        _CallBack = callback;
        Consumable = false;
        this.BuyProductID(productID);
    }

    public void BuySubscription()
    {
    }


    private void BuyProductID(string productId)
    {
        if (this.IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // WithID gives null for an ID not in the configuration. Failing here calls back false
            // at once, because no store event will follow.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (this._CallBack != null)
                {
                    this._CallBack(false);
                    this._CallBack = null;
                }
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (this._CallBack != null)
            {
                this._CallBack(false);
                this._CallBack = null;
            }
        }
    }

    public void RestorePurchases()
    {
        if (!this.IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The result is only logged; any restored items come back through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    void InitCheck()
    {
        if (!IsInitialized())
        {
            InitializePurchasing();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    private void Update()
    {
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (Consumable)
        {
            Debug.Log("Buy A Consumable Item " + args.purchasedProduct.definition.id);
        }
        else
        {
            Debug.Log("Buy A Non Consumable Item " + args.purchasedProduct.definition.id);
        }

        // A purchase delivered with no buy pending, such as a restored one, skips the callback but
        // still reaches UpdatePurchase.
        if (this._CallBack != null)
        {
            this._CallBack(true);
            this._CallBack = null;
        }

        this.UpdatePurchase(args.purchasedProduct.definition.id);

        // Complete tells Unity IAP that the purchase needs no further processing, so it is not
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        if (this._CallBack != null)
        {
            this._CallBack(false);
            this._CallBack = null;
        }
    }
    void UpdatePurchase(string productID)
    {
        // Only the listed ID has an effect: it stores ShowAds as 2 and sends GAManager a purchase
        // event with the currency, amount, item type and ID. Any other ID is ignored.
        switch (productID)
        {
            case "com.mirino.free.football.world.soccer.league.flick.shoots.noads":
                PlayerPrefs.SetInt("ShowAds", 2);
                Singleton<GAManager>.Instance.PurchaseEvent("USD", 105, "NonConsumable", productID, string.Empty);
                break;

            default:
                break;
        }
    }
}
