/*
 * Receives the BillingService when billing connects, and a notice when it disconnects.
 */
namespace TELVOVIO.Engine
{
    public interface BillingListener
    {
        void OnConnect(BillingService billingService);
        void OnDisconnect();
    }
}
