/*
 * Declares a read-only keyed collection contract: a count, an indexer, and Added, Removed and
 * Changed events.
 */
using System;

namespace CommClassLib.Utils.Observable
{
    public interface IObservable<TKey, TValue>
    {
        int Count { get; }

        event ObservableHandler<TKey, TValue> Added;
        event ObservableHandler<TKey, TValue> Removed;
        event ObservableHandler<TKey, TValue> Changed;

        TValue this[TKey key] { get; }
    }
}
