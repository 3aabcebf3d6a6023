/*
 * Receives the list of purchases not yet consumed, or else a BillingResponseCode failure or an
 * error message.
 */
using System.Collections.Generic;

namespace TELVOVIO.Engine
{
    public interface UnconsumedPurchasesListener
    {
        void OnReceiveUnconsumedPurchases(List<Purchase> purchases);
        void OnReceiveUnconsumedPurchasesFailure(BillingResponseCode responseCode);
        void OnReceiveUnconsumedPurchasesError(string errorMessage);
    }
}
