/*
 * Keeps a list of strings under a tag, moved through a plain dictionary or an ES2 reader and
 * writer. The list is handed to OnLoad after every load attempt.
 */
using System;
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentStringsItem
		: PersistentItem
	{
		protected Action<List<string>> OnLoad;

		public PersistentStringsItem(string tagId, Action<List<string>> onLoad = null)
			: this(tagId, null, onLoad)
		{
		}

		public PersistentStringsItem(string tagId, List<string> value = null, Action<List<string>> onLoad = null)
			: base()
		{
			TagId = tagId;
			// Null becomes an empty list.
			Data = value ?? new List<string>();
			OnLoad = onLoad;
		}
		
		//Mobile access
		
		public string TagId { get; protected set; }
		public List<string> Data { get; protected set; }

		protected void Notify()
		{
			if (OnLoad != null)
			{
				OnLoad(Data);
			}
		}
		
		public void Write(Dictionary<string, object> dictionary)
		{
			// Stores the list object itself, so edits to Data after writing show in the
			// dictionary.
			dictionary[TagId] = Data;
		}

		protected void Load(Dictionary<string, object> dictionary, List<string> defaultValue)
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
					// Only a List<string> passes. A List<object>, for instance, falls back to
					// defaultValue, which is the current list in the public overload.
					Data = (List<string>)result;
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
			writer.Write<string>(Data, TagId);
		}
		
		protected void Load(ES2Reader reader, List<string> defaultValue)
		{
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.ReadList<string>(TagId);
			}
			else
			{
				Data = defaultValue;
			}

			// Notify runs whether or not the tag was found.
			Notify();
		}

		public void Load(ES2Reader reader)
		{
			Load(reader, Data);
		}
	}
}
