// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP): the store module; it also holds the
// receipts, which only a test gives (SetReceiptsForTest).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

        internal static readonly HashSet<string> Receipts = new HashSet<string>();

        public static StandardPurchasingModule Instance()
        {
            return Module;
        }

        // Test only: from now on exactly these products have a receipt (none if called with none).
        public static void SetReceiptsForTest(params string[] productIds)
        {
            Receipts.Clear();
            Receipts.UnionWith(productIds);
        }
    }
}
