// Stand-in for UnityEngine.Purchasing.Product (Unity IAP): a store product; transactionID is set when it is paid.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string transactionID { get; internal set; }

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
        }
    }
}
