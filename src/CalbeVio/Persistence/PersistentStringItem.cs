/*
 * Keeps one string under a tag, written to and read from a plain dictionary or an ES2 reader and
 * writer. OnLoad receives the value after each load.
 */
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentStringItem
		: PersistentItem
	{
		protected System.Action<string> OnLoad;

		public PersistentStringItem(string tagId, System.Action<string> onLoad = null)
			: this(tagId, string.Empty, onLoad)
		{
		}

		public PersistentStringItem(string tagId, string value = "", System.Action<string> onLoad = null)
			: base()
		{
			TagId = tagId;
			// Null turns into an empty string.
			Data = value ?? string.Empty;
			OnLoad = onLoad;
		}
		
		//Mobile access

		public string TagId { get; protected set; }
		public string Data { get; protected set; }

		protected void Notify()
		{
			if (OnLoad != null)
			{
				OnLoad(Data);
			}
		}

		public void Write(Dictionary<string, object> dictionary)
		{
			dictionary[TagId] = Data;
		}

		protected void Load(Dictionary<string, object> dictionary, string defaultValue)
		{
			if (dictionary == null)
			{
				Data = defaultValue;
			}
			else
			{
				object result;
				if (!dictionary.TryGetValue(TagId, out result))
				{
					result = defaultValue;
				}

				try
				{
					// A stored non-string throws InvalidCastException and falls back to
					// defaultValue. A stored null passes the cast and makes Data null.
					Data = (string)result;
				}
				catch (System.InvalidCastException)
				{
					Data = defaultValue;
				}
			}

			Notify();
		}

		/// <summary>
		/// Uses the current Data as the default, so a missing key keeps it.
		/// </summary>
		public void Load(Dictionary<string, object> dictionary)
		{
			Load(dictionary, Data);
		}
		
		//ES2 access
		
		public void Write(ES2Writer writer)
		{
			writer.Write<string>(Data, TagId);
		}
		
		protected void Load(ES2Reader reader, string defaultValue)
		{
			// A null reader or an absent tag keeps the default and still notifies.
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.Read<string>(TagId);
			}
			else
			{
				Data = defaultValue;
			}

			Notify();
		}

		public void Load(ES2Reader reader)
		{
			Load(reader, Data);
		}
	}
}
