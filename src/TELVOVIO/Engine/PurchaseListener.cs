/*
 * Reports a purchase outcome: a success with its Purchase, a cancellation, a BillingResponseCode
 * failure, or an error message.
 */
using CasualUtilities;

namespace TELVOVIO.Engine
{
    public interface PurchaseListener
    {
        void OnPurchaseSuccess(Purchase purchase);
        void OnPurchaseCancel();
        void OnPurchaseFailure(BillingResponseCode responseCode);
        void OnPurchaseError(string errorMessage);
    }
}
