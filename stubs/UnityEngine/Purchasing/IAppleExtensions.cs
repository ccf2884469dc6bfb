// Stand-in for UnityEngine.Purchasing.IAppleExtensions (Unity IAP): the Apple store extension (restore).
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
