using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace PririTia.aeConnectorFacebookAds
{
    /// <summary>
    /// Represents a unified interface for dictionaries that are ordered, supporting both generic typed keys/values and non-generic IDictionary compatibility.
    /// </summary>
    /// <typeparam name="TKey">The type of keys in the dictionary.</typeparam>
    /// <typeparam name="TValue">The type of values in the dictionary.</typeparam>
    public interface IGenericOrderedDictionary<TKey, TValue> : IOrderedDictionary, IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Adds a key and value to the end of the dictionary and returns the index of the inserted element.
        /// </summary>
        /// <param name="key">The key to add.</param>
        /// <param name="value">The value to add.</param>
        /// <returns>The index at which the element was inserted.</returns>
        int Add(TKey key, TValue value);

        /// <summary>
        /// Inserts a key and value into the dictionary at the specified zero-based index.
        /// </summary>
        /// <param name="index">The index at which to insert the element.</param>
        /// <param name="key">The key to insert.</param>
        /// <param name="value">The value to insert.</param>
        void Insert(int index, TKey key, TValue value);

        /// <summary>
        /// Gets or sets a value by its zero-based position rather than by key. This indexer hides
        /// the object-typed positional indexer of IOrderedDictionary, so callers holding this
        /// interface get TValue directly.
        /// </summary>
        TValue this[int index] { get; set; }
    }
}
