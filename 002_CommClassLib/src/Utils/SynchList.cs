/*
 * Wraps a List<T> behind IList<T> and takes a private lock for the operations that change the
 * list: adding, inserting, removing, clearing and sorting. Reads such as the indexer, Count,
 * Contains, IndexOf, FindIndex, Exists and CopyTo go straight to the inner list without taking the
 * lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace CommClassLib.Utils
{
    public class SynchList<T> :IList<T>
    {
        /// <summary>
        /// Lock object private to each instance, used by the mutating methods, GetEnumerator and
        /// ToArray.
        /// </summary>
        private object _locker = new object();
        List<T> _list = new List<T>();

        public SynchList()
        {
            _list = new List<T>();
     
        }

        public void Sort(System.Comparison<T> comparer)
        {
            lock (_locker)
            {
                _list.Sort(comparer);
            
            }
        }

        /// <summary>
        /// Returns -1 when no element matches, as List.FindIndex does.
        /// </summary>
        public int FindIndex(System.Predicate<T> match)
        {

            return  _list.FindIndex(match);

        }

        public bool  Exists(System.Predicate<T> match)
        {

            return _list.Exists(match);

        }

        public void AddRange(IEnumerable<T>  _collection)
        {
            // A null collection is ignored rather than passed on to List.AddRange.
            if (_collection != null)
            {
                lock (_locker)
                {
                    _list.AddRange(_collection);
                }
            }
       
        }

        public void Add(T _value)
        {
            lock (_locker)
            {
                _list.Add(_value);
            }
        }

        public  T this[int index]
        {
            get
            {
                return _list[index];
            }

            set
            {
                _list[index] = value;
            }
        }

        public void Clear()
        {
            lock (_locker)
            {
                _list.Clear();
            }
        }

        public bool Contains(T _value)
        {
            return _list.Contains(_value);
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            lock (_locker)
            {
                return _list.Remove(item);
            }
            
        }

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The lock is held only while the enumerator is created; the iteration itself runs
            // outside it.
            lock (_locker)
            {
                return _list.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int IndexOf(T _value)
        {
            return _list.IndexOf(_value);
        }

        public void Insert(int _index, T _value)
        {
            lock (_locker)
            {
                _list.Insert(_index, _value);
            }
        }

        public void RemoveAt(int _index)
        {
            lock (_locker)
            {
                _list.RemoveAt(_index);
            }
        }


        public T[] ToArray()
        {
            T[] ret = null;
            int size = this.Count;
            // An empty list gives null, not an empty array, so callers must check for null.
            if (size > 0)
            {
                ret = new T[size];
                lock (_locker)
                {
                    for (int i = 0; i < size; i++)
                    {
                        ret[i] = this[i];
                    }
                }
            }
            return ret;
        }
    }

}
