/*
 * Event arguments carrying one value that is set at construction and cannot be changed by outside
 * code.
 */
using System;

namespace ZENVAREL
{
    public class EventValueArgs<TValue> : EventArgs
    {
        public TValue Current { get; private set; }

        public EventValueArgs(TValue NewValue)
        {
            Current = NewValue;
        }
    }
}
