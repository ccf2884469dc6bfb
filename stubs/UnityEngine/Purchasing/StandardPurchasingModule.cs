// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP): the (only) store module.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }
}
