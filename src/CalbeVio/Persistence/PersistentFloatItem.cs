/*
 * Keeps one float under a tag, saved to and loaded from a plain dictionary or an ES2 reader and
 * writer. OnLoad is told the value after each load.
 */
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentFloatItem
		: PersistentItem
	{
		protected System.Action<float> OnLoad;

		/// <summary>
		/// Same as the other constructor with the last two parameters swapped.
		/// </summary>
		public PersistentFloatItem(string tagId, System.Action<float> onLoad = null, float value = default(float))
			: this(tagId, value, onLoad)
		{
		}

		public PersistentFloatItem(string tagId, float value = default(float), System.Action<float> onLoad = null)
			: base()
		{
			TagId = tagId;
			Data = value;
			OnLoad = onLoad;
		}
		
		//Mobile access
		
		public string TagId { get; protected set; }
		public float Data { get; protected set; }

		public void Write(Dictionary<string, object> dictionary)
		{
			dictionary[TagId] = Data;
		}

		protected void Notify()
		{
			if (OnLoad != null)
			{
				OnLoad(Data);
			}
		}

		protected void Load(Dictionary<string, object> dictionary, float defaultValue)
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
					// Unboxing needs exactly a boxed float. A boxed double such as 1.5 throws
					// InvalidCastException, and the default is used; in the public overload that
					// default is the current Data.
					Data = (float)result;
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
		
		protected void Load(ES2Reader reader, float defaultValue)
		{
			// A null reader or a missing tag keeps the default and still notifies.
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.Read<float>(TagId);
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
