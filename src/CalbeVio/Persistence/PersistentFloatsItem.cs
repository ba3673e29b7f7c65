/*
 * Keeps a float list under a tag, moved through a plain dictionary or an ES2 reader and writer.
 * Every load, found or not, ends by passing the list to OnLoad.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentFloatsItem
		: PersistentItem
	{
		protected Action<List<float>> OnLoad;

		public PersistentFloatsItem(string tagId, Action<List<float>> onLoad = null)
			: this(tagId, null, onLoad)
		{
		}

		public PersistentFloatsItem(string tagId, List<float> value = null, Action<List<float>> onLoad = null)
			: base()
		{
			TagId = tagId;
			// Null becomes an empty list, so Data starts non-null.
			Data = value ?? new List<float>();
			OnLoad = onLoad;
		}
		
		//Mobile access
		
		public string TagId { get; protected set; }
		public List<float> Data { get; protected set; }

		protected void Notify()
		{
			if (OnLoad != null)
			{
				OnLoad(Data);
			}
		}
		
		public void Write(Dictionary<string, object> dictionary)
		{
			// The dictionary gets the same list object, so later edits to Data show there.
			dictionary[TagId] = Data;
		}

		protected void Load(Dictionary<string, object> dictionary, List<float> defaultValue)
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
					// The stored object must be a List<float>. Any other list type, such as a list
					// of doubles, falls back to defaultValue.
					Data = (List<float>)result;
				}
				catch (System.InvalidCastException)
				{
					Data = defaultValue;
				}
			}

			Notify();
		}

		public void Load(Dictionary<string, object> dictionary)
		{
			Load(dictionary, Data);
		}
		
		//ES2 access
		
		public void Write(ES2Writer writer)
		{
			writer.Write<float>(Data, TagId);
		}
		
		protected void Load(ES2Reader reader, List<float> defaultValue)
		{
			// A null reader or an absent tag keeps the default.
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.ReadList<float>(TagId);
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
