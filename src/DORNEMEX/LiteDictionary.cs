using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX
{
    /// <summary>
    /// Small key/value table kept as a list and searched in order, for the few entries the game
    /// keeps this way. Add does not check for the key: a key added twice is held twice, and
    /// lookups find the first entry. Enumerates in the order entries were added.
    /// </summary>
    public class LiteDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private List<KeyValuePair<TKey, TValue>> m_entries = new List<KeyValuePair<TKey, TValue>>();

        private int find_index(TKey key)
        {
            EqualityComparer<TKey> comparer = EqualityComparer<TKey>.Default;
            for (int i = 0; i < m_entries.Count; ++i)
            {
                if (comparer.Equals(m_entries[i].Key, key))
                {
                    return i;
                }
            }

            return -1;
        }

        public void Add(TKey key, TValue value)
        {
            m_entries.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            int idx = find_index(key);
            if (idx < 0)
            {
                value = default(TValue);
                return false;
            }

            value = m_entries[idx].Value;
            return true;
        }

        /// <summary>
        /// Reading a key that is not held throws KeyNotFoundException; setting one adds it.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                int idx = find_index(key);
                if (idx < 0)
                {
                    throw new KeyNotFoundException();
                }

                return m_entries[idx].Value;
            }
            set
            {
                int idx = find_index(key);
                if (idx < 0)
                {
                    m_entries.Add(new KeyValuePair<TKey, TValue>(key, value));
                }
                else
                {
                    m_entries[idx] = new KeyValuePair<TKey, TValue>(key, value);
                }
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return m_entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_entries.GetEnumerator();
        }
    }
}
