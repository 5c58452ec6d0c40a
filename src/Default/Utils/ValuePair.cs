/*
 * Holds a key and a value; the private setters let only the class change them after construction.
 */
namespace Default.Utils
{
    public class ValuePair<K, V>
    {
        public ValuePair(K key, V value)
        {
            Key = key;
            Value = value;
        }

        public K Key { get; private set; }

        public V Value { get; private set; }
    }
}
