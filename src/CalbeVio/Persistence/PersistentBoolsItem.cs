/*
 * Keeps a list of bools under a tag, readable and writable through a plain dictionary or an ES2
 * reader and writer. OnLoad is called with the list after every load.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentBoolsItem
		: PersistentItem
	{
		protected Action<List<bool>> OnLoad;

		public PersistentBoolsItem(string tagId, Action<List<bool>> onLoad = null)
			: this(tagId, null, onLoad)
		{
		}

		public PersistentBoolsItem(string tagId, List<bool> value = null, Action<List<bool>> onLoad = null)
			: base()
		{
			TagId = tagId;
			// A null start value becomes an empty list, so Data starts non-null.
			Data = value ?? new List<bool>();
			OnLoad = onLoad;
		}
		
		//Mobile access
		
		public string TagId { get; protected set; }
		public List<bool> Data { get; protected set; }

		protected void Notify()
		{
			if (OnLoad != null)
			{
				OnLoad(Data);
			}
		}

		public void Write(Dictionary<string, object> dictionary)
		{
			// Stores the list itself, not a copy, so later changes to Data show in the dictionary.
			dictionary[TagId] = Data;
		}

		protected void Load(Dictionary<string, object> dictionary, List<bool> defaultValue)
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
					// Only an actual List<bool> passes. A List<object> or any other type falls
					// back to defaultValue, which the public overload sets to the current list.
					Data = (List<bool>)result;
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
			writer.Write<bool>(Data, TagId);
		}
		
		protected void Load(ES2Reader reader, List<bool> defaultValue)
		{
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.ReadList<bool>(TagId);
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
