/*
 * A disposable shop that starts a purchase by product id and reports to a ShopPurchaseListener.
 */
using System;

namespace TELVOVIO.Engine
{
    public interface Shop : IDisposable
    {
        void StartPurchase(string productId, ShopPurchaseListener shopPurchaseListener);
    }
}
