/*
 * Serializable, immutable value holding a key, a numeric key and a value of any three types.
 * ToString prints all three inside brackets.
 */
using System;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    [Serializable()]
    public struct KeyValueTriplet<TKey, TNumericKey, TValue>
    {
        private TKey key;
        private TValue value;
        private TNumericKey numericKey;
        public TKey Key { get { return key; } }
        public TNumericKey NumericKey { get { return numericKey; } }
        public TValue Value { get { return value; } }

        public KeyValueTriplet(TKey key, TNumericKey numericKey, TValue value)
        {
            this.key = key;
            this.value = value;
            this.numericKey = numericKey;
        }

        /// <summary>
        /// Null parts print as nothing, and for non-nullable value types the null checks are never
        /// true. Example: key "a", numeric key 5 and a null value give "[a, 5, ]".
        /// </summary>
        public override String ToString()
        {
            StringBuilder returnValue = new StringBuilder();
            returnValue.Append('[');
            if (Key != null)
            {
                returnValue.Append(Key.ToString());
            }
            returnValue.Append(", ");
            if (NumericKey != null)
            {
                returnValue.Append(NumericKey.ToString());
            }
            returnValue.Append(", ");
            if (Value != null)
            {
                returnValue.Append(Value.ToString());
            }
            returnValue.Append(']');
            return returnValue.ToString();

        }

    }
}
