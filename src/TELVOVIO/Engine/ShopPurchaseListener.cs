/*
 * Outcome callbacks for a shop purchase: success, cancel, or an error message.
 */
namespace TELVOVIO.Engine
{
	public interface ShopPurchaseListener
	{
		void OnSuccess();
		void OnCancel();
		void OnError(string errorMessage);
	}
}
