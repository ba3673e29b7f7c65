/*
 * Names the billing systems, with Unknown as a fallback, and consumable versus non-consumable
 * items.
 */
namespace CalbeVio.Billing
{
	public enum BillingSystems
	{
		GooglePlay		= 0,
		AmazonAppStore	= 1,
		AppleAppStore	= 2,
		Unknown			= 3,
	}

	public enum ItemType
	{
		Consumable		= 0,
		NonConsumable	= 1,
	}
}
