/*
 * Stores a bool as the int 0 or 1 so threads can read, write and compare-and-set it atomically
 * through Volatile and Interlocked.
 */
using System.Threading;

namespace dk.dalvilix.Job
{
    public class ThreadSafeBool
    {
        private int value;

        public ThreadSafeBool(bool value)
        {
            this.value = value ? 1 : 0;
        }

        public bool Value
        {
            get { return Volatile.Read(ref value) == 1; }
            set { Interlocked.Exchange(ref this.value, value ? 1 : 0); }
        }

        /// <summary>Sets the value and returns true only when this call changed it.</summary>
        public bool TrySet(bool newValue)
        {
            int n = newValue ? 1 : 0;
            // With newValue true, n is 1 and the swap happens only when the stored value is 0, so
            // a second TrySet(true) returns false.
            return Interlocked.CompareExchange(ref value, n, 1 - n) == 1 - n;
        }
    }
}
