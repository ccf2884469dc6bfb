// Stand-in for UnityEngine.Purchasing.ProductType (Unity IAP): the kind of a store product.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
