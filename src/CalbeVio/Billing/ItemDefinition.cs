namespace CalbeVio.Billing
{
	/// <summary>
	/// An item the game sells, by its global identifier; the fallback texts are shown when the
	/// store gives none, and the developer secret goes with each purchase.
	/// </summary>
	public class ItemDefinition
	{
		public string Identifier { get; set; }
		public ItemType Type { get; set; }
		public string FallbackTitle { get; set; }
		public string FallbackDescription { get; set; }
		public string FallbackPrice { get; set; }
		public string DeveloperSecret { get; set; }
	}
}
