using System;
using System.Collections.Generic;

namespace CommClassLib.Device {
	/// <summary>
	/// Ключ для DeviceDataStorage
	/// </summary>
	public struct DataStorageKey {
		/// <summary>
		/// Key equality is the default struct equality over this single id, so two keys with the
		/// same id address the same entry.
		/// </summary>
		uint id;

		public DataStorageKey(uint _id) {
			this.id = _id;
		}
		public uint ID {
			get {
				return id;
			}
		}
	}

	/// <summary>
	/// Хранилище входящих данных
	/// идея хранилища в том, что оно хранит сырые обезличенные 
	/// данные, выполняет минимальную обработку этих данных. К примеру
	/// сегфаулта данных, но не выполняет какого-либо анализа.
	/// </summary>
	public class DeviceDataStorage<T> {
		Dictionary<DataStorageKey, T> storage = new Dictionary<DataStorageKey, T>();
		object _locker = new object();
		/// <summary>
		/// The check and the overwrite or insertion are done under one lock.
		/// </summary>
		public void Set(DataStorageKey _key, T Value) {
			lock (this._locker) {
				if (this.storage.ContainsKey(_key)) {
					// сразу перезатираем
					this.storage[_key] = Value;
				}
				else {
					// должен быть ADD...
					this.storage.Add(_key, Value);
				}
			}
		}
		/// <summary>
		/// Missing key yields default(T) rather than throwing, so absent data and a stored default
		/// value look the same.
		/// </summary>
		public T Get(DataStorageKey _key) {
			if (this.storage.ContainsKey(_key))
				return this.storage[_key];
			else return default(T);
		}
		/// <summary>
		/// Values come out in dictionary enumeration order, not in key order.
		/// </summary>
		public T[] ToArray() {
			List<T> retList = new List<T>();
			foreach (var ikey in this.storage.Keys) {
				retList.Add(this.storage[ikey]);
			}
			return retList.ToArray();
		}
		public bool Contains(DataStorageKey _key) {
			return this.storage.ContainsKey(_key);
		}
		/// <summary>
		/// Очищает хранилище без гарантий интегритивности!
		/// </summary>
		public void ClearStorage() {
			lock (this._locker) {
				this.storage.Clear();
			}
		}
		/// <summary>
		/// Exposes the live dictionary itself; changes through it bypass Set and the lock.
		/// </summary>
		public Dictionary<DataStorageKey, T> Storage {
			get {
				return storage;
			}
		}
	}
}
