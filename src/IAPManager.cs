/*
 * Sells four consumable gem packs through Unity IAP and credits gold when a purchase arrives.
 * Start initializes the store only while the static controller is unset, and
 * UnityPurchasing.Initialize reports back through OnInitialized, which stores the controller and
 * extension provider that BuyProductID and RestorePurchases need before they act. A purchase begun
 * by BuyProductID finishes asynchronously in ProcessPurchase or OnPurchaseFailed. Because the
 * store references are static, they outlive this component and a later instance reuses them.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Points at the most recent instance to run Awake.
    /// </summary>
    public static IAPManager instance;
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    public static string idGemPack1 = "gem1";
    public static string idGemPack2 = "gem2";
    public static string idGemPack3 = "gem3";
    public static string idGemPack4 = "gem4";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    /// <summary>
    /// The static id fields are initialized before this instance field, so each entry gets its
    /// product id.
    /// </summary>
    public IAPProduct[] listProducts =
    {
        new IAPProduct { idProduct = idGemPack1 }, new IAPProduct { idProduct = idGemPack2 },
        new IAPProduct { idProduct = idGemPack3 }, new IAPProduct { idProduct = idGemPack4 }
    };

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // A reloaded scene finds the static controller already set and skips a second
        // initialization.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // All four packs are registered as consumables, so each can be bought again;
        // initialization is asynchronous and its result arrives through OnInitialized or
        // OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(idGemPack1, ProductType.Consumable);
        builder.AddProduct(idGemPack2, ProductType.Consumable);
        builder.AddProduct(idGemPack3, ProductType.Consumable);
        builder.AddProduct(idGemPack4, ProductType.Consumable);
      

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are needed: the controller starts purchases and the provider supplies
        // the Apple restore extension.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyGem1()
    {
        BuyProductID(idGemPack1);
    }

    public void BuyGem2()
    {
        BuyProductID(idGemPack2);
    }

    public void BuyGem3()
    {
        BuyProductID(idGemPack3);
    }

    public void BuyGem4()
    {
        BuyProductID(idGemPack4);
    }

  

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A product missing from the catalog or not available for purchase is only logged;
            // nothing is shown to the player.
            if (product != null && product.availableToPurchase)
            {
             
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is only attempted on iPhone and macOS players; elsewhere it just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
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

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ids are compared ordinally; gem1 adds 75 gold, gem2 10000, gem3 25000 and gem4 60000.
        if (string.Equals(args.purchasedProduct.definition.id, idGemPack1, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
          
            GameManager.Instance.AddGold(75);

        }
        else if (string.Equals(args.purchasedProduct.definition.id, idGemPack2, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameManager.Instance.AddGold(10000);

        }
        else if (string.Equals(args.purchasedProduct.definition.id, idGemPack3, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameManager.Instance.AddGold(25000);
           
        }
        else if (string.Equals(args.purchasedProduct.definition.id, idGemPack4, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameManager.Instance.AddGold(60000);
        }
       
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for every product, recognized or not, which tells Unity IAP the
        // transaction is finished and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
        product.definition.storeSpecificId, failureReason));
    }
}
