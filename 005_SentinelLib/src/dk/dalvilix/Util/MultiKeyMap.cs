using System.Collections.Generic;
using System.Linq;

namespace dk.dalvilix.Util
{
    /// <summary>
    /// A map whose key is an array of parts; two keys are the same when their parts are equal element by element.
    /// get returns default(T) for a key that was never put.
    /// </summary>
    public class MultiKeyMap<T>
    {
        private class KeyComparer : IEqualityComparer<object[]>
        {
            public bool Equals(object[] x, object[] y)
            {
                return x.SequenceEqual(y);
            }

            public int GetHashCode(object[] keys)
            {
                int hash = 17;
                foreach (object key in keys)
                    hash = hash * 31 + (key == null ? 0 : key.GetHashCode());
                return hash;
            }
        }

        private readonly Dictionary<object[], T> map = new Dictionary<object[], T>(new KeyComparer());

        public void put(object[] keys, T value)
        {
            lock (map)
                map[keys] = value;
        }

        public T get(object[] keys)
        {
            lock (map)
                return map.TryGetValue(keys, out T value) ? value : default(T);
        }
    }

    public class StrMultiKeyMap : MultiKeyMap<string>
    {
    }
}
