/*
 * Wraps a pooled resource with a state object. Dispose hands it back through the pool's giveBack
 * delegate, but only after a Lend.
 */
using System;

namespace dk.dalvilix.Job
{
    /// <summary>A resource lent out by a pool; Dispose hands it back to the pool.</summary>
    public class PooledResource<TResource, TState> : IDisposable
    {
        private readonly Action<PooledResource<TResource, TState>> giveBack;
        private bool lent;

        public PooledResource(TResource resource, TState state, Action<PooledResource<TResource, TState>> giveBack)
        {
            Resource = resource;
            State = state;
            this.giveBack = giveBack;
        }

        public TResource Resource { get; }

        public TState State { get; }

        /// <summary>
        /// Internal, so only code in this assembly, such as the pool, can mark it as lent.
        /// </summary>
        internal void Lend()
        {
            lent = true;
        }

        public void Dispose()
        {
            lock (this)
            {
                // A Dispose without a Lend, or a second Dispose, does nothing, so one loan is
                // never given back twice.
                if (!lent)
                    return;
                lent = false;
            }
            giveBack(this);
        }
    }

    public interface IResourcePool<T>
    {
        PooledResource<T, ThreadSafeBool> Get(int timeoutMs);
    }
}
