using System;
using System.Collections.Generic;

namespace CommClassLib.Utils.Observable
{
    /// <summary>
    /// List view that raises Added, Removed and Changed events; ObservableList implements it.
    /// </summary>
    public interface IObservableList<T> : IEnumerable<T>
    {
        int Count { get; }

        event ObservableHandler<int, T> Added;
        event ObservableHandler<int, T> Removed;
        event ObservableHandler<int, T> Changed;

        T this[int key] { get; set; }

        bool Exists(Predicate<T> match);
    }
}
