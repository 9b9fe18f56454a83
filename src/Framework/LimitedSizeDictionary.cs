/*
 * Dictionary capped at size entries that evicts the least recently used key when a new key would
 * exceed the cap. A queue mirrors the keys in recency order, oldest at the front: indexer reads
 * and writes move a key to the back, Add and new-key writes append it, and Remove rebuilds the
 * queue without it. Example with size 2: Add A and Add B give [A, B]; reading this[A] gives [B,
 * A]; Add C evicts B, leaving [A, C].
 */
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Framework
{
	internal class LimitedSizeDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable
	{
		private Dictionary<TKey, TValue> dict;
		private Queue<TKey> queue;
		private int size;

		public LimitedSizeDictionary(int size)
		{
			this.size = size;
			// Capacity is size + 1 because Add inserts before evicting, so the dictionary briefly
			// holds one extra entry.
			this.dict = new Dictionary<TKey, TValue>(size + 1);
			this.queue = new Queue<TKey>(size);
		}

		public TValue this[TKey key]
		{
			get
			{
				// A missing key throws from dict[key] below, leaving the queue unchanged.
				if (this.dict.ContainsKey(key))
				{
					// Rebuilding the queue without the key costs time proportional to its length
					// on each indexer access to an existing key.
					Queue<TKey> newQueue = new Queue<TKey>(this.size);
					foreach (TKey k in this.queue)
					{
						if (!this.dict.Comparer.Equals(k, key))
						{
							newQueue.Enqueue(k);
						}
					}
					this.queue = newQueue;
					this.queue.Enqueue(key);
				}
				return this.dict[key];
			}
			set
			{
				if (this.dict.ContainsKey(key))
				{
					Queue<TKey> newQueue = new Queue<TKey>(this.size);
					foreach (TKey k in this.queue)
					{
						if (!this.dict.Comparer.Equals(k, key))
						{
							newQueue.Enqueue(k);
						}
					}
					this.queue = newQueue;
					this.queue.Enqueue(key);
				}
				else
				{
					if (this.queue.Count == this.size)
					{
						this.dict.Remove(this.queue.Dequeue());
					}
					this.queue.Enqueue(key);
				}
				this.dict[key] = value;
			}
		}

		public int Count
		{
			get
			{
				return this.dict.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return ((ICollection<KeyValuePair<TKey, TValue>>)this.dict).IsReadOnly;
			}
		}

		public ICollection<TKey> Keys
		{
			get
			{
				return this.dict.Keys;
			}
		}

		public ICollection<TValue> Values
		{
			get
			{
				return this.dict.Values;
			}
		}

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			((ICollection<KeyValuePair<TKey, TValue>>)this.dict).Add(item);
			if (this.queue.Count == this.size)
			{
				this.dict.Remove(this.queue.Dequeue());
			}
			this.queue.Enqueue(item.Key);
		}

		public void Add(TKey key, TValue value)
		{
			// A duplicate key throws here before the queue is touched, keeping the queue and the
			// dictionary in step.
			this.dict.Add(key, value);
			if (this.queue.Count == this.size)
			{
				this.dict.Remove(this.queue.Dequeue());
			}
			this.queue.Enqueue(key);
		}

		public void Clear()
		{
			this.dict.Clear();
			this.queue.Clear();
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			return ((ICollection<KeyValuePair<TKey, TValue>>)this.dict).Contains(item);
		}

		/// <summary>
		/// Like TryGetValue, this leaves the key's recency unchanged, unlike the indexer getter.
		/// </summary>
		public bool ContainsKey(TKey key)
		{
			return this.dict.ContainsKey(key);
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<TKey, TValue>>)this.dict).CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Enumerates in the inner dictionary's order, not in recency order.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return this.dict.GetEnumerator();
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			if (((ICollection<KeyValuePair<TKey, TValue>>)this.dict).Remove(item))
			{
				Queue<TKey> newQueue = new Queue<TKey>(this.size);
				foreach (TKey k in this.queue)
				{
					if (!this.dict.Comparer.Equals(k, item.Key))
					{
						newQueue.Enqueue(k);
					}
				}
				this.queue = newQueue;
				return true;
			}
			return false;
		}

		public bool Remove(TKey key)
		{
			if (this.dict.Remove(key))
			{
				Queue<TKey> newQueue = new Queue<TKey>(this.size);
				foreach (TKey k in this.queue)
				{
					if (!this.dict.Comparer.Equals(k, key))
					{
						newQueue.Enqueue(k);
					}
				}
				this.queue = newQueue;
				return true;
			}
			return false;
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return this.dict.TryGetValue(key, out value);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.dict.GetEnumerator();
		}
	}
}
