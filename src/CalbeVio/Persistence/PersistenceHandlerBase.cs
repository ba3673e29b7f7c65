/*
 * An abstract singleton base that gives a storage backend one public surface for saving and
 * loading ints, bools, floats, strings and lists of them, each addressed by a file id and a tag
 * id. Most public calls replace a null value with an empty one or supply a default, then forward
 * to a protected abstract hook that a concrete subclass implements. Nested string lists are
 * handled here instead: they are flattened into a count entry plus one string-list entry per inner
 * list and sent through the batch save and load hooks. The error-logging helpers read Settings
 * without a null check, so Settings must be set before they run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CalbeVio.Logging;
using CalbeVio.Singleton;
// ReSharper disable AssignNullToNotNullAttribute

namespace CalbeVio.Persistence
{		
    public abstract class PersistenceHandlerBase<T> : Singleton<T>, IPersistenceHandler where T : MonoBehaviour
    {

        /// <summary>
        /// Key format for the stored element count of a flattened nested list; tag "levels" gives
        /// "levels_XcntX".
        /// </summary>
        private const string LISTS_COUNT = "{0}_XcntX";
        /// <summary>
        /// Key format for one inner list; tag "levels" at index 2 gives "levels_XitemX_2". These
        /// keys live in the same file as ordinary tags, so a plain tag spelled the same way
        /// addresses the same entry.
        /// </summary>
        private const string LISTS_ENTRY = "{0}_XitemX_{1}";

        /// <summary>
        /// Backend configuration, including the optional analytics handler that the error helpers
        /// report to; it stays null until a subclass or RegisterSettings assigns it.
        /// </summary>
        protected PersistenceSettings Settings;

        /// <summary>
        /// InitOnStart runs first so a subclass can fill Settings there; a non-null result is then
        /// passed through RegisterSettings, which logs and stores the same object again.
        /// </summary>
        private void Start()
        {
            InitOnStart();
            if (Settings != null)
            {
                RegisterSettings(Settings);
            }
        }

        protected abstract void InitOnStart();

        /// <summary>
        /// Overwrites the current settings; a null argument is stored as-is.
        /// </summary>
        public void RegisterSettings(PersistenceSettings settings)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "RegisterSettings");
            }
            Settings = settings;
        }
        
        public PersistenceResult SaveInt(string fileId, string tagId, int value)
        {
            return SaveInternalInt(fileId, tagId, value);
        }

        public PersistenceResult SaveBool(string fileId, string tagId, Boolean value)
        {
            return SaveInternalBool(fileId, tagId, value);
        }

        public PersistenceResult SaveFloat(string fileId, string tagId, float value)
        {
            return SaveInternalFloat(fileId, tagId, value);
        }

        public PersistenceResult SaveString(string fileId, string tagId, String value)
        {
            // A null string is replaced with an empty one, so backends never receive null here.
            return SaveInternalString(fileId, tagId, value ?? String.Empty);
        }

        /// <summary>
        /// A null list becomes an empty list, so saving null still writes an empty value rather
        /// than skipping the write; for nested lists this records a count of 0.
        /// </summary>
        public PersistenceResult SaveStrings(string fileId, string tagId, List<String> values)
        {
            return SaveInternalStrings(fileId, tagId, values ?? new List<string>(0));
        }

        public PersistenceResult SaveStringsList(string fileId, string tagId, List<List<String>> values)
        {
            return SaveInternalStringsList(fileId, tagId, values ?? new List<List<string>>(0));
        }
        public PersistenceResult SaveInts(string fileId, string tagId, List<int> values)
        {
            return SaveInternalInts(fileId, tagId, values ?? new  List<int>(0));
        }

        public PersistenceResult SaveBools(string fileId, string tagId, List<Boolean> values)
        {
            return SaveInternalBools(fileId, tagId, values ?? new  List<Boolean>(0));
        }

        public PersistenceResult SaveFloats(string fileId, string tagId, List<float> values)
        {
            return SaveInternalFloats(fileId, tagId, values ?? new  List<float>(0));
        }
    
        /// <summary>
        /// The default is forwarded untouched; when it is used depends on the subclass hook.
        /// </summary>
        public PersistenceResult LoadInt(string fileId, string tagId, out int result, int defaultValue = 0)
        {
            return LoadInternalInt(fileId, tagId, out result, defaultValue);
        }

        public PersistenceResult LoadBool(string fileId, string tagId, out Boolean result, Boolean defaultValue = false)
        {
            return LoadInternalBool(fileId, tagId, out result, defaultValue);
        }

        public PersistenceResult LoadFloat(string fileId, string tagId, out float result, float defaultValue = 0)
        {
            return LoadInternalFloat(fileId, tagId, out result, defaultValue);
        }

        public PersistenceResult LoadString(string fileId, string tagId, out String result, String defaultValue = "")
        {
            return LoadInternalString(fileId, tagId, out result, defaultValue);
        }

        /// <summary>
        /// The overloads without a default supply a fresh empty list as the default.
        /// </summary>
        public PersistenceResult LoadStrings(string fileId, string tagId, out List<String> result)
        {
            return LoadStrings(fileId, tagId, out result, new List<String>(0));
        }

        public PersistenceResult LoadStringsList(string fileId, string tagId, out List<List<String>> result)
        {
            return LoadStringsList(fileId, tagId, out result,  new List<List<String>>(0));
        }
		
        public PersistenceResult LoadStrings(string fileId, string tagId, out List<String> result, List<String> defaultValue)
        {
            return LoadInternalStrings(fileId, tagId, out result, defaultValue);
        }
        public PersistenceResult LoadStringsList(string fileId, string tagId, out List<List<String>> result, List<List<String>> defaultValue)
        {
            return LoadInternalStringsList(fileId, tagId, out result, defaultValue);
        }

        public PersistenceResult LoadInts(string fileId, string tagId, out List<int> result)
        {
            return LoadInts(fileId, tagId, out result, new List<int>(0));
        }
		
        public PersistenceResult LoadInts(string fileId, string tagId, out List<int> result, List<int> defaultValue)
        {
            return LoadInternalInts(fileId, tagId, out result, defaultValue);
        }

        public PersistenceResult LoadBools(string fileId, string tagId, out List<Boolean> result)
        {
            return LoadBools(fileId, tagId, out result, new List<Boolean>(0));
        }
		
        public PersistenceResult LoadBools(string fileId, string tagId, out List<Boolean> result, List<Boolean> defaultValue)
        {
            return LoadInternalBools(fileId, tagId, out result, defaultValue);
        }
        
        public PersistenceResult LoadFloats(string fileId, string tagId, out List<float> result)
        {
            return LoadFloats(fileId, tagId, out result, new List<float>(0));
        }
		
        public PersistenceResult LoadFloats(string fileId, string tagId, out List<float> result, List<float> defaultValue)
        {
            return LoadInternalFloats(fileId, tagId, out result, defaultValue);
        }
		
        /// <summary>
        /// A null tagId is forwarded unchanged; the backend decides what a file-level check means.
        /// </summary>
        public bool Exists(string fileId, string tagId = null)
        {
            return ExistsInternal(fileId, tagId);
        }
			
        public void Delete(string fileId, string tagId = null)
        {
            DeleteInternal(fileId, tagId);
        }
			
        /// <summary>
        /// The nested string-list save and load also go through these batch entry points.
        /// </summary>
        public PersistenceResult SaveBatch(string fileId, List<PersistentItem> items)
        {
            return SaveBatchInternal(fileId, items);
        }
			
        public PersistenceResult LoadBatch(string fileId, List<PersistentItem> items)
        {
            return LoadBatchInternal(fileId, items);
        }

        /// <summary>
        /// Reports the failure as "fileId/tagId" with the exception message; does nothing when no
        /// analytics handler is configured.
        /// </summary>
        protected void LogErrorSave(string fileId, String tagId, Exception exception)
        {
            if (Settings.AnalyticsHandler == null) return;
            var persistenceUrl = fileId + "/" + tagId;
            Settings.AnalyticsHandler.LogEvent("persistence.save.error", persistenceUrl, exception.Message);
        }
        /// <summary>
        /// Same as the save variant, but takes a free-form message in place of a file and tag path.
        /// </summary>
        protected void LogError(String message, Exception exception)
        {
            if (Settings.AnalyticsHandler == null) return;
            Settings.AnalyticsHandler.LogEvent("persistence.error", message, exception.Message);
        }

        protected void LogErrorLoad(string fileId, String tagId, Exception exception)
        {
            if (Settings.AnalyticsHandler == null) return;
            var persistenceUrl = fileId + "/" + tagId;
            Settings.AnalyticsHandler.LogEvent("persistence.load.error", persistenceUrl, exception.Message);
        }
        
        /// <summary>
        /// Builds the count key from LISTS_COUNT for the given tag.
        /// </summary>
        private string GetListCount(string tagId)
        {
            return String.Format(LISTS_COUNT, tagId);
        }
        private string GetListEntry(string tagId, int itemIndex)
        {
            return String.Format(LISTS_ENTRY, tagId, itemIndex);
        }

        /// <summary>
        /// Per-type hooks each backend must implement; the public Save methods have already
        /// replaced null inputs with empty values.
        /// </summary>
        protected abstract PersistenceResult SaveInternalInt(string fileId, String tagId, int value);
        protected abstract PersistenceResult SaveInternalBool(string fileId, String tagId, Boolean value);
        protected abstract PersistenceResult SaveInternalFloat(string fileId, String tagId, float value);
        protected abstract PersistenceResult SaveInternalString(string fileId, String tagId, String value);
        protected abstract PersistenceResult SaveInternalInts(string fileId, String tagId, List<int> value);
        protected abstract PersistenceResult SaveInternalFloats(string fileId, String tagId, List<float> value);
        protected abstract PersistenceResult SaveInternalBools(string fileId, String tagId, List<Boolean> value);
        protected abstract PersistenceResult SaveInternalStrings(string fileId, String tagId, List<String> value);
		
        /// <summary>
        /// Writes the count and every inner list in one batch. For example, [["a"],["b","c"]] under
        /// tag "t" gives t_XcntX=2, t_XitemX_0=["a"], t_XitemX_1=["b","c"]. Saving fewer lists than
        /// before leaves the older higher-index entries in storage, but loading reads only up to
        /// the stored count, so it never reaches them.
        /// </summary>
        public PersistenceResult SaveInternalStringsList(string fileId, String tagId, List<List<String>> values)
        {
            // The capacity leaves room for the count item as well as one item per inner list.
            var items = new List<PersistentItem>(values.Count + 1);
            items.Add(new PersistentIntItem(GetListCount(tagId), values.Count));

            for (int i = 0; i < values.Count; i++)
            {
                var item = new PersistentStringsItem(GetListEntry(tagId, i), values[i]);
                items.Add(item);
            }

            return SaveBatch(fileId, items);
        }

        protected abstract PersistenceResult LoadInternalInt(string fileId, String tagId, out int result, int defaultValue);
        protected abstract PersistenceResult LoadInternalBool(string fileId, String tagId, out bool result, bool defaultValue);
        protected abstract PersistenceResult LoadInternalFloat(string fileId, String tagId, out float result, float defaultValue);
        protected abstract PersistenceResult LoadInternalString(string fileId, String tagId, out String result, String defaultValue);
        protected abstract PersistenceResult LoadInternalInts(string fileId, String tagId, out List<int> result, List<int> defaultValue);
        protected abstract PersistenceResult LoadInternalBools(string fileId, String tagId, out List<bool> result, List<bool> defaultValue);
        protected abstract PersistenceResult LoadInternalFloats(string fileId, String tagId, out List<float> result, List<float> defaultValue);
        protected abstract PersistenceResult LoadInternalStrings(string fileId, String tagId, out List<String> result, List<String> defaultValue);

        public PersistenceResult LoadInternalStringsList(string fileId, String tagId, out List<List<String>> values, List<List<String>> defaultValues)
        {
            // Check how many elements in the list we have
            int resultCount;
            // The count is read with -1 as its default, so a negative value here means no usable
            // count was loaded.
            var result = LoadInt(fileId, GetListCount(tagId), out resultCount, -1);
            // On failure or a negative count, the caller's defaultValues instance itself is
            // returned, not a copy, together with the failed or successful load result.
            if (!result.IsSuccess || resultCount < 0)
            {
                values = defaultValues; // Return default values, bu empty results
                return result;
            }
            
            // Pre-fills each slot: index i takes defaultValues[i] when it exists, otherwise the
            // shared empty list defValue. With a count of 3 and one default, the result is [d0,
            // defValue, defValue]. A slot the batch never fills keeps that fallback, and the
            // fallback slots all share one list instance.
            var defValue = new List<String>();
            values = new List<List<String>>(resultCount);
            for (int i = 0; i < resultCount; i++)
            {
                values.Add(i < defaultValues.Count ? defaultValues[i] : defValue);
            }
            // Lambdas cannot capture out parameters, so the callbacks write through this local
            // alias to the same list.
            var valuesInner = values;
            // A stored count of zero is a successful load of an empty list, and no batch call is
            // made.
            if (resultCount == 0)
            {
                return new PersistenceResult(true);
            }

            var items = new List<PersistentItem>(resultCount);
            for (var copyOfI = 0; copyOfI < resultCount; copyOfI++)
            {
                // Copy the index so each callback captures its own value
                int i = copyOfI;
                // Each item defaults to defValue and carries a callback that stores the loaded
                // list in its own slot; whether and when the callback runs is up to
                // LoadBatchInternal.
                var item = new PersistentStringsItem(GetListEntry(tagId, copyOfI), defValue,
                    arg => valuesInner[i] = arg);
                items.Add(item);
            }

            // The batch result becomes the overall result; values has already been assigned, even
            // if the batch fails.
            return LoadBatch(fileId, items);
        }

        /// <summary>
        /// Storage-level hooks: existence check, deletion, and the two batch operations that the
        /// nested-list methods depend on.
        /// </summary>
        protected abstract bool ExistsInternal(string fileId, String tagId);
        protected abstract void DeleteInternal(string fileId, String tagId);
        protected abstract PersistenceResult SaveBatchInternal(string fileId, List<PersistentItem> items);
        protected abstract PersistenceResult LoadBatchInternal(string fileId, List<PersistentItem> items);
    }
}
