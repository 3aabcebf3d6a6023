// Stand-in for the platform store (implements src's Shop): every purchase is answered unpaid (cancelled) unless a test sets NextPurchasePaid.
using System.Collections.Generic;

namespace TELVOVIO.Engine
{
	public class StoreStandIn : Shop
	{
		/// <summary>When true, the next purchase is paid; it falls back to false once used. Set only by tests.</summary>
		public static bool NextPurchasePaid;
		/// <summary>Product ids asked for, in order.</summary>
		public static readonly List<string> Requested = new List<string>();

		public static void Reset()
		{
			NextPurchasePaid = false;
			Requested.Clear();
		}

		public void StartPurchase(string productId, ShopPurchaseListener shopPurchaseListener)
		{
			Requested.Add(productId);
			bool paid = NextPurchasePaid;
			NextPurchasePaid = false;
			if (paid)
				shopPurchaseListener.OnSuccess();
			else
				shopPurchaseListener.OnCancel();
		}

		public void Dispose()
		{
		}
	}
}
