// Stand-in Apple store extension (Unity IAP's IAppleExtensions): restore succeeds with nothing to restore.
using System;

namespace UnityEngine.Purchasing
{
    internal class StubAppleExtensions : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}
