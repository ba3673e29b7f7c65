/*
 * Keeps one int under a tag, written to and read from a plain dictionary or an ES2 reader and
 * writer. Each loaded value is reported to OnLoad.
 */
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentIntItem
		: PersistentItem
	{
		protected System.Action<int> OnLoad;

		public PersistentIntItem(string tagId, System.Action<int> onLoad = null)
			: this(tagId, 0, onLoad)
		{
		}

		public PersistentIntItem(string tagId, int value = default(int), System.Action<int> onLoad = null)
			: base()
		{
			TagId = tagId;
			Data = value;
			OnLoad = onLoad;
		}
		
		//Mobile access
		
		public string TagId { get; protected set; }
		public int Data { get; protected set; }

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

		/// <summary>
		/// A null dictionary and a missing key both yield defaultValue. The public overload passes
		/// the current Data, so a failed load changes nothing but still notifies.
		/// </summary>
		protected void Load(Dictionary<string, object> dictionary, int defaultValue)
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
					// Needs exactly a boxed int. A boxed long such as 5L throws
					// InvalidCastException and falls back to the default.
					Data = (int)result;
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
		
		protected void Load(ES2Reader reader, int defaultValue)
		{
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.Read<int>(TagId);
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
