/*
 * Reports a consumption as a success, a failure with a BillingResponseCode, or an error message.
 */
namespace TELVOVIO.Engine
{
    public interface ConsumeListener
    {
        void OnConsumeSuccess();
        void OnConsumeFailure(BillingResponseCode responseCode);
        void OnConsumeError(string errorMessage);
    }
}
