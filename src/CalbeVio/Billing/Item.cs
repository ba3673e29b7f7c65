namespace CalbeVio.Billing
{
	/// <summary>
	/// An item as the store offers it, with the store's identifier.
	/// </summary>
	public class Item
	{
		public Item(string identifier, ItemType type, string title, string description, string price)
		{
			Identifier = identifier;
			Type = type;
			Title = title;
			Description = description;
			Price = price;
		}

		public string Identifier { get; private set; }
		public ItemType Type { get; private set; }
		public string Title { get; private set; }
		public string Description { get; private set; }
		public string Price { get; private set; }
	}
}
