// Stand-in extension provider (Unity IAP's IExtensionProvider): offers the Apple extension only.
namespace UnityEngine.Purchasing
{
    internal class StubExtensionProvider : IExtensionProvider
    {
        private readonly IStoreExtension m_Apple = new StubAppleExtensions();

        public T GetExtension<T>() where T : IStoreExtension
        {
            return m_Apple is T ? (T)m_Apple : default(T);
        }
    }
}
