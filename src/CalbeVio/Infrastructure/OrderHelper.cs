using System;
using System.Collections.Generic;

namespace CalbeVio.Infrastructure
{
    /// <summary>
    ///  Simple helper to create a ( read only) Sortedlist of items 
    /// </summary>
    /// <typeparam name="TSortKey">The type of Key/Search Key. Must implemnt IComparabale so List can sort by it.</typeparam>
    /// <typeparam name="TValue">Value to store</typeparam>
    public class OrderHelper<TSortKey, TValue>
    {
        /// <summary>
        /// ignore item if this key is reaked. If it's null, no item will be ignored
        /// </summary>
        private TSortKey IGNORE = default(TSortKey);

        /// <summary>
        /// a sorted List of values
        /// </summary>
        public SortedList<TSortKey, TValue> List;

        /// <summary>
        /// Constructor
        /// </summary>
        public OrderHelper(IDictionary<TSortKey, TValue> elements = null) : this(default(TSortKey), elements) { }

        /// <summary>
        /// - Constructor
        /// </summary>
        /// <param name="ignoreKey">a key that acts as empty for TSortKey</param>
        public OrderHelper(TSortKey ignoreKey, IDictionary<TSortKey, TValue> elements = null)
        {
            // The ignore key is stored before the elements are added, so matching entries are
            // already skipped during construction.
            this.IGNORE = ignoreKey;
            this.List = new SortedList<TSortKey, TValue>();
            if (elements != null)
            {
                foreach (KeyValuePair<TSortKey, TValue> kv in elements)
                {
                    this.Add(kv.Key, kv.Value);
                }
            }
        }

        /// <summary> Removes all items </summary>
        public void Clear()
        {
            this.List.Clear();
        }

        /// <summary>
        /// Adds an element with the provided key value to the SortedList.
        /// </summary>
        /// <param name="sortKey">The key to use for sorting the List. Must so Must implemnt IComparabale.CompareTo().</param>
        /// <param name="anObject">Any item to add</param>
        /// <exception cref="ArgumentNullException">key is null.</exception>
        public void Add(TSortKey sortKey, TValue anObject)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "Add Priorities: " + sortKey + "/" + anObject);
            }
            // With the short constructor the ignored key is default(TSortKey). For value types
            // such as int, a key of 0 is dropped. For reference types IGNORE is null and nothing
            // is skipped.
            if ((IGNORE != null) && IGNORE.Equals(sortKey))
            {
                return;  //ignore Default values
            }

            //do not allow multiple items with the same key
            if (List.ContainsKey(sortKey))
            {
                // The first value for a key wins and later ones are silently discarded;
                // SortedList.Add would throw ArgumentException instead. A null reference key
                // throws ArgumentNullException in ContainsKey.
                return;
            }

            List.Add(sortKey, anObject);
        }

        /// <summary>
        /// Sorts all values by their keys
        /// </summary>
        /// <returns>An ascending sorted list of items </returns>
        public IList<TValue> GetSortedItems()
        {
            // Returns the SortedList's live read-only Values view, not a copy, so later Add or
            // Clear calls change what callers hold.
            return List.Values;
        }
    }
}
