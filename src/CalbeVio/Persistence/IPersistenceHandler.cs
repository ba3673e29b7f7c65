/*
 * Declares a key-value storage contract in which each value is addressed by a file id and a tag id
 * within that file. Typed Save and Load methods cover single ints, floats, strings and bools, and
 * lists of them. Every method returns a PersistenceResult instead of throwing. Batch methods save
 * or load many tagged items in one file through PersistentItem, which serializes itself.
 */
using System.Collections.Generic;

namespace CalbeVio.Persistence
{
	public interface IPersistenceHandler
	{
		PersistenceResult SaveInt(string fileId, string tagId, int value);
		PersistenceResult SaveFloat(string fileId, string tagId, float value);
		PersistenceResult SaveString(string fileId, string tagId, string value);
		PersistenceResult SaveBool(string fileId, string tagId, bool value);
		PersistenceResult SaveStrings(string fileId, string tagId, List<string> values);
		PersistenceResult SaveStringsList(string fileId, string tagId, List<List<string>> values);
		PersistenceResult SaveInts(string fileId, string tagId, List<int> values);
		PersistenceResult SaveFloats(string fileId, string tagId, List<float> values);
		PersistenceResult SaveBools(string fileId, string tagId, List<bool> values);

		/// <summary>
		/// The out parameter always gets a value. defaultValue, which is 0 here, is what callers
		/// pass so that there is a fallback when the tag can't be read.
		/// </summary>
		PersistenceResult LoadInt(string fileId, string tagId, out int result, int defaultValue = 0);
		PersistenceResult LoadBool(string fileId, string tagId, out bool result, bool defaultValue = false);
		PersistenceResult LoadFloat(string fileId, string tagId, out float result, float defaultValue = 0f);
		PersistenceResult LoadString(string fileId, string tagId, out string result, string defaultValue = "");
		PersistenceResult LoadStrings(string fileId, string tagId, out List<string> result);
		/// <summary>
		/// List loads come in pairs: one overload without a fallback, and one that takes an
		/// explicit default list.
		/// </summary>
		PersistenceResult LoadStrings(string fileId, string tagId, out List<string> result, List<string> defaultValue);
		PersistenceResult LoadStringsList(string fileId, string tagId, out List<List<string>> result);
		PersistenceResult LoadStringsList(string fileId, string tagId, out List<List<string>> result, List<List<string>> defaultValue);
		PersistenceResult LoadInts(string fileId, string tagId, out List<int> result);
		PersistenceResult LoadInts(string fileId, string tagId, out List<int> result, List<int> defaultValue);
		PersistenceResult LoadFloats(string fileId, string tagId, out List<float> result);
		PersistenceResult LoadFloats(string fileId, string tagId, out List<float> result, List<float> defaultValue);
		PersistenceResult LoadBools(string fileId, string tagId, out List<bool> result);
		PersistenceResult LoadBools(string fileId, string tagId, out List<bool> result, List<bool> defaultValue);

		/// <summary>
		/// tagId defaults to null, so a call with only a file id compiles. The null case is the
		/// file-level form of the check.
		/// </summary>
		bool Exists(string fileId, string tagId = null);
		void Delete(string fileId, string tagId = null);

		/// <summary>
		/// Each item is addressed by its own TagId inside the single fileId, so two items with the
		/// same TagId target the same slot.
		/// </summary>
		PersistenceResult SaveBatch(string fileId, List<PersistentItem> items);
		PersistenceResult LoadBatch(string fileId, List<PersistentItem> items);
	}

	/// <summary>
	/// Each item serializes itself in two ways: to a dictionary, or to an ES2Writer and ES2Reader.
	/// Within each pair, Load must read back exactly the keys or order that Write produced.
	/// </summary>
	public interface PersistentItem
	{
		string TagId { get; }

		void Write(Dictionary<string, object> dictionary);
		void Load(Dictionary<string, object> dictionary);
		void Write(ES2Writer writer);
		void Load(ES2Reader reader);
	}
}
