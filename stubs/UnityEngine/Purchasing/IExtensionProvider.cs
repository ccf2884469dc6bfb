// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP): gives store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
