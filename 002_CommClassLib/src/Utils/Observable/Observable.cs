/*
 * Provides a Dictionary and a List that raise events when entries are set, added or removed,
 * passing the key or index with the old and new value in ObservableArgs. Each add or remove raises
 * its specific event and then Changed. These members hide the base ones, so calls made through a
 * plain Dictionary or List reference raise no events.
 */
using System;
using System.Collections.Generic;

namespace CommClassLib.Utils.Observable
{
    public class ObservableArgs<TKey, TValue> : EventArgs
    {
        public TKey Key;
        public TValue Old;
        public TValue New;

        public ObservableArgs(TKey key, TValue o, TValue n)
        {
            Key = key;
            Old = o;
            New = n;
        }
    }

    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IObservable<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get
            {
                return base[key];
            }

            set
            {
                TValue old;
                bool found = TryGetValue(key, out old);

                // Returns early only for an existing key whose value is equal: both null, or
                // old.Equals(value). A new key is stored and raises Changed with Old = default,
                // but not Added.
                if (found && !(value != null && old == null || value == null && old != null) && (old == null || old.Equals(value)))
                {
                    return;
                }

                base[key] = value;
                OnChanged(key, old, value);
            }
        }

        public new event ObservableHandler<TKey, TValue> Added;

        public new event ObservableHandler<TKey, TValue> Removed;

        public event ObservableHandler<TKey, TValue> Changed;

        protected virtual void OnChanged(TKey key, TValue o, TValue n)
        {
            ObservableArgs<TKey, TValue> e = new ObservableArgs<TKey, TValue>(key, o, n);
            Changed?.Invoke(this, e);
        }

        public new int Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        /// base.Add throws on a duplicate key before any event; on success Added fires and then
        /// Changed.
        /// </summary>
        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            Added?.Invoke(this, new ObservableArgs<TKey, TValue>(key, default, value));
            OnChanged(key, default, value);
        }

        public new bool Remove(TKey key)
        {
            bool result = false;

            if (base.ContainsKey(key))
            {
                // Read before removal because both events report it as Old.
                TValue old = this[key];

                result = base.Remove(key);
                if (result)
                {
                    Removed?.Invoke(this, new ObservableArgs<TKey, TValue>(key, old, default));
                    OnChanged(key, old, default);
                }
            }

            return result;
        }
    }


    public class ObservableList<T> : List<T>, IObservableList<T>, IObservable<int, T>
    {
        public new T this[int key]
        {
            get
            {
                return base[key];
            }

            set
            {
                // Raises Changed on every assignment, even when the value is equal.
                T old = base[key];
                T n = value;
                base[key] = value;
                OnChanged(key, old, n);
            }
        }

        public event ObservableHandler<int, T> Added;

        public event ObservableHandler<int, T> Removed;

        public event ObservableHandler<int, T> Changed;

        protected virtual void OnChanged(int index, T o, T n)
        {
            ObservableArgs<int, T> e = new ObservableArgs<int, T>(index, o, n);
            Changed?.Invoke(this, e);
        }

        public virtual void Add(T item)
        {
            this.Insert(this.Count, item);
        }

        public void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Appending (index at or past Count) raises Added and then Changed. Inserting inside the
        /// list appends a default slot and shifts items right through the indexer, which raises
        /// only Changed, once per shifted position. Example: Insert(0, x) on [a, b] gives [x, a,
        /// b], with Changed at 0, 1 and 2.
        /// </summary>
        public virtual void Insert(int index, T item)
        {
            if (index >= Count)
            {
                T old1 = default;
                T n = item;
                base.Add(item);
                OnAdded(index, old1, n);

                return;
            }

            base.Add(default);

            for (int i = index; i < Count; i++)
            {
                T temp = base[i];
                this[i] = item;
                item = temp;
            }
        }

        protected virtual void OnAdded(int index, T o, T n)
        {
            ObservableArgs<int, T> e = new ObservableArgs<int, T>(index, o, n);
            Added?.Invoke(this, e);
            Changed?.Invoke(this, e);
        }

        public virtual void Remove(T item)
        {
            int index = this.IndexOf(item);

            if (index > -1)
            {
                RemoveAt(index);
            }
        }

        public virtual void RemoveAt(int index)
        {
            T old = base[index];
            T n = default;
            base.RemoveAt(index);
            OnRemoved(index, old, n);
        }

        public virtual void RemoveAll(Predicate<T> predicate)
        {
            // Matches are collected before anything is removed; each Remove then takes the first
            // equal item still in the list.
            List<T> _tobe = base.FindAll(predicate);

            for (int i = 0; i < _tobe.Count; i++)
            {
                this.Remove(_tobe[i]);
            }
        }

        public virtual void Clear()
        {
            // Removes from the end, raising Removed and Changed once per element, each time with
            // the current last index.
            while (this.Count > 0)
            {
                this.RemoveAt(this.Count - 1);
            }
        }

        protected virtual void OnRemoved(int index, T o, T n)
        {
            ObservableArgs<int, T> e = new ObservableArgs<int, T>(index, o, n);
            Removed?.Invoke(this, e);
            Changed?.Invoke(this, e);
        }
    }
}
