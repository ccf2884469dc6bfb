// Stand-in store controller (Unity IAP's IStoreController): declines every purchase unless UnityPurchasing.PayNextPurchase was called.
namespace UnityEngine.Purchasing
{
    internal class StubStoreController : IStoreController
    {
        private int m_Transactions;
        private readonly IStoreListener m_Listener;

        public ProductCollection products { get; private set; }

        public StubStoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(products.WithID(productId));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.Log("Purchasing: unknown product");
                return;
            }
            if (UnityPurchasing.TakePayment())
            {
                product.transactionID = "T" + (++m_Transactions);
                Debug.Log("Purchasing: " + product.definition.id + " paid");
                // Runs at once and its answer is ignored, so a Pending result is not held for
                // later confirmation as Unity IAP does.
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Debug.Log("Purchasing: " + product.definition.id + " declined");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
