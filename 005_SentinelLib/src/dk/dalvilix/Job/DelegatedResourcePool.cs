/*
 * Lends out up to MaxCount resources. Get takes an idle one or makes a new one, and waits on the
 * `all` monitor while the pool is full. Disposing the PooledResource calls GiveBack. GiveBack puts
 * the resource back on the free stack, or closes it when the pool holds more than MaxCount, and
 * then wakes the waiting Get calls. The `all` list is the shared lock for both lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace dk.dalvilix.Job
{
    /// <summary>
    /// A pool of at most MaxCount resources made by createResource and closed by releaseResource.
    /// Get waits until a resource is free; the resource goes back to the pool when the PooledResource is disposed.
    /// </summary>
    public class DelegatedResourcePool<T> : IResourcePool<T>
    {
        private readonly Func<T> createResource;
        private readonly Action<T> releaseResource;
        /// <summary>
        /// Every resource made and not yet closed, lent or idle; its count is checked against the
        /// cap.
        /// </summary>
        private readonly List<PooledResource<T, ThreadSafeBool>> all = new List<PooledResource<T, ThreadSafeBool>>();
        /// <summary>
        /// The idle resources; as a stack, the most recently returned one is lent first.
        /// </summary>
        private readonly Stack<PooledResource<T, ThreadSafeBool>> free = new Stack<PooledResource<T, ThreadSafeBool>>();
        private Action<PooledResource<T, ThreadSafeBool>> beforeResourceIsUsed;

        public DelegatedResourcePool(Func<T> createResource, Action<T> releaseResource, int maxCount)
        {
            this.createResource = createResource;
            this.releaseResource = releaseResource;
            MaxCount = maxCount;
        }

        public int MaxCount { get; set; }

        public DelegatedResourcePool<T> SetBeforeResourceIsUsed(Action<PooledResource<T, ThreadSafeBool>> action)
        {
            beforeResourceIsUsed = action;
            return this;
        }

        public PooledResource<T, ThreadSafeBool> Get()
        {
            return Get(Timeout.Infinite);
        }

        public PooledResource<T, ThreadSafeBool> Get(int timeoutMs)
        {
            PooledResource<T, ThreadSafeBool> pooled = null;
            lock (all)
            {
                DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
                // A MaxCount of zero or less still allows one resource, because of Math.Max(1,
                // ...).
                while (free.Count == 0 && all.Count >= Math.Max(1, MaxCount))
                {
                    // The wait is recomputed after each wake-up. For example, with a 1000 ms
                    // timeout and a wake-up after 600 ms, it waits 400 ms more. Monitor.Wait
                    // returns false when that time runs out.
                    int wait = timeoutMs == Timeout.Infinite ? Timeout.Infinite : (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds);
                    if (!Monitor.Wait(all, wait))
                        throw new TimeoutException("Ingen ledig ressource i puljen");
                }
                if (free.Count > 0)
                    pooled = free.Pop();
            }
            if (pooled == null)
            {
                // createResource runs outside the lock, so a slow create does not hold up other
                // callers; the new resource is added to `all` afterwards.
                pooled = new PooledResource<T, ThreadSafeBool>(createResource(), new ThreadSafeBool(false), GiveBack);
                lock (all)
                    all.Add(pooled);
            }
            pooled.Lend();
            // The hook runs on every loan, new or reused, outside the lock.
            beforeResourceIsUsed?.Invoke(pooled);
            return pooled;
        }

        public void ForEach(Action<PooledResource<T, ThreadSafeBool>> action)
        {
            lock (all)
                all.ForEach(action);
        }

        private void GiveBack(PooledResource<T, ThreadSafeBool> pooled)
        {
            bool release;
            lock (all)
            {
                // A resource is closed rather than kept only when more exist than the cap allows.
                // For example, with MaxCount lowered to 2 while 3 exist, the returned one is
                // removed.
                release = all.Count > Math.Max(1, MaxCount);
                if (release)
                    all.Remove(pooled);
                else
                    free.Push(pooled);
                // Wakes Get calls blocked in Monitor.Wait, since a free slot or a smaller count
                // may now let one proceed.
                Monitor.PulseAll(all);
            }
            // releaseResource runs after the lock is left, so a slow close does not block the
            // pool.
            if (release)
                releaseResource?.Invoke(pooled.Resource);
        }
    }
}
