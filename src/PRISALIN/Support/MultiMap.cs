using System.Collections.Generic;

namespace PRISALIN.Support
{
    /// <summary>
    /// A key holding a list of values. A key exists only while it holds at least one value, so
    /// Keys and Count() tell how many keys are in use.
    /// </summary>
    public class MultiMap<T>
    {
        private readonly Dictionary<string, List<T>> _map = new Dictionary<string, List<T>>();

        public IEnumerable<string> Keys => _map.Keys;

        /// <summary>
        /// The list stored under key; a key never added throws KeyNotFoundException.
        /// </summary>
        public List<T> this[string key] => _map[key];

        public void Add(string key, T value)
        {
            if (!_map.TryGetValue(key, out var list))
                _map.Add(key, list = new List<T>());
            list.Add(value);
        }

        /// <summary>
        /// Removes one value; the key goes once its list is empty.
        /// </summary>
        public void Delete(string key, T value)
        {
            if (_map.TryGetValue(key, out var list) && list.Remove(value) && list.Count == 0)
                _map.Remove(key);
        }

        public bool ContainValue(string key, T value)
        {
            return _map.TryGetValue(key, out var list) && list.Contains(value);
        }

        public int CountValue(string key)
        {
            return _map.TryGetValue(key, out var list) ? list.Count : 0;
        }

        /// <summary>
        /// The number of keys.
        /// </summary>
        public int Count()
        {
            return _map.Count;
        }

        public void Clear()
        {
            _map.Clear();
        }
    }
}
