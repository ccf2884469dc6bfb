// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): a billing stand-in; purchases are declined unless a test calls PayNextPurchase.
namespace UnityEngine.Purchasing
{
    public abstract class UnityPurchasing
    {
        private static bool s_PayNext;

        static UnityPurchasing()
        {
            EngineLoop.ResetState += () => s_PayNext = false;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new Product[builder.products.Count];
            for (int i = 0; i < products.Length; i++)
            {
                products[i] = new Product(builder.products[i]);
            }
            listener.OnInitialized(new StubStoreController(listener, new ProductCollection(products)), new StubExtensionProvider());
        }

        // Stub-own (tests only): the next InitiatePurchase is paid and goes to ProcessPurchase.
        public static void PayNextPurchase()
        {
            s_PayNext = true;
        }

        // Stub-own: true once after PayNextPurchase.
        internal static bool TakePayment()
        {
            bool pay = s_PayNext;
            s_PayNext = false;
            return pay;
        }
    }
}
