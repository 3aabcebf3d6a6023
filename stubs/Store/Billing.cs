// Stand-in for the platform billing library's types (BillingService, Purchase) named by src's billing listener interfaces; nothing calls them.
namespace TELVOVIO.Engine
{
	public class BillingService
	{
	}

	public class Purchase
	{
	}
}
