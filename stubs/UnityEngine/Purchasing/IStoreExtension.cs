// Stand-in for UnityEngine.Purchasing.IStoreExtension (Unity IAP): marker for store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }
}
