/*
 * Receives product details as a list of strings, or else a BillingResponseCode failure or an error
 * message.
 */
using System.Collections.Generic;

namespace TELVOVIO.Engine
{
    public interface ProductsDetailsListener
    {
        void OnProductsDetailsReceive(List<string> productsDetails);
        void OnProductsDetailsReceiveFailure(BillingResponseCode responseCode);
        void OnProductsDetailsReceiveError(string errorMessage);
    }
}
