/*
 * Event argument carrying one read-only value of any type; Empty builds a new instance holding the
 * type's default value on each access.
 */
using PELSANIA.RALSAVEL.DMS.Common.Events;
using System;

namespace PELSANIA.RALSAVEL.DMS.Common.Events
{
    public class GenericEventArgs<TValue> : EventArgs
    {
        private TValue value;
        public static GenericEventArgs<TValue> Empty
        {
            get
            {
                return new GenericEventArgs<TValue>(default(TValue));
            }
        }
        public TValue Value
        {
            get { return value; }
        }
        public GenericEventArgs(TValue value)
        {
            this.value = value;
        }
    }
}
