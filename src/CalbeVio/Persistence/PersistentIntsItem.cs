/*
 * Keeps a list of ints under a tag, moved through a plain dictionary or an ES2 reader and writer.
 * The list is passed to OnLoad at the end of every load, whether or not anything was found.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentIntsItem
		: PersistentItem
	{
		protected Action<List<int>> OnLoad;

		public PersistentIntsItem(string tagId, Action<List<int>> onLoad = null)
			: this(tagId, null, onLoad)
		{
		}

		public PersistentIntsItem(string tagId, List<int> value = null, Action<List<int>> onLoad = null)
			: base()
		{
			TagId = tagId;
			// Null becomes an empty list, keeping Data non-null at the start.
			Data = value ?? new List<int>();
			OnLoad = onLoad;
		}
		
		//Mobile access
		
		public string TagId { get; protected set; }
		public List<int> Data { get; protected set; }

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

		protected void Load(Dictionary<string, object> dictionary, List<int> defaultValue)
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
					// Only a real List<int> is accepted. A List<long> or a List<object> falls back
					// to defaultValue.
					Data = (List<int>)result;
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
			writer.Write<int>(Data, TagId);
		}
		
		protected void Load(ES2Reader reader, List<int> defaultValue)
		{
			// The list read from the reader replaces Data. Otherwise the default stays, which is
			// the current list for the public overload.
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.ReadList<int>(TagId);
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
