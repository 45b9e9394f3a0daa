using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace PririTia
{
    /// <summary>
    /// An ordered dictionary with typed keys and values that is also usable through the non-generic interfaces.
    /// </summary>
    /// <typeparam name="TKey">The type of keys in the dictionary.</typeparam>
    /// <typeparam name="TValue">The type of values in the dictionary.</typeparam>
    public interface IGenericOrderedDictionary<TKey, TValue> : IOrderedDictionary, IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Adds a key and value to the end of the dictionary and returns the index of the inserted element.
        /// </summary>
        int Add(TKey key, TValue value);

        /// <summary>
        /// Inserts a key and value into the dictionary at the specified zero-based index.
        /// </summary>
        void Insert(int index, TKey key, TValue value);

        /// <summary>
        /// Positional access by zero-based index, typed as TValue. A dictionary whose key type is
        /// int has two indexers that take an int, and this one is chosen only through this
        /// interface, so its index means position, not key.
        /// </summary>
        TValue this[int index] { get; set; }
    }
}
