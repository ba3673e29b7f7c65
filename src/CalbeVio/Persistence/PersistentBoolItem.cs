/*
 * Keeps one bool under a tag and moves it to and from either a plain dictionary or an ES2 reader
 * and writer. Each load ends by passing the value to the optional OnLoad callback.
 */
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public class PersistentBoolItem
		: PersistentItem
	{
		protected System.Action<bool> OnLoad;

		/// <summary>
		/// Only reorders the parameters and forwards them to the other constructor.
		/// </summary>
		public PersistentBoolItem(string tagId, System.Action<bool> onLoad = null, bool value = false)
			: this(tagId, value, onLoad)
		{
		}

		public PersistentBoolItem(string tagId, bool value = default(bool), System.Action<bool> onLoad = null)
			: base()
		{
			TagId = tagId;
			Data = value;
			OnLoad = onLoad;
		}

		//Mobile access

		public string TagId { get; protected set; }
		public bool Data { get; protected set; }

		public void Write(Dictionary<string, object> dictionary)
		{
			dictionary[TagId] = Data;
		}

		/// <summary>
		/// A null dictionary, a missing key or a stored value of another type leaves defaultValue.
		/// The public overload passes the current Data, so a failed load keeps the value but still
		/// notifies.
		/// </summary>
		protected void Load(Dictionary<string, object> dictionary, bool defaultValue)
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
					Data = (bool)result;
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

		protected void Notify()
		{
			if (OnLoad != null)
			{
				OnLoad(Data);
			}
		}

		//ES2 access

		public void Write(ES2Writer writer)
		{
			writer.Write<bool>(Data, TagId);
		}

		protected void Load(ES2Reader reader, bool defaultValue)
		{
			if (reader != null && reader.TagExists(TagId))
			{
				Data = reader.Read<bool>(TagId);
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
