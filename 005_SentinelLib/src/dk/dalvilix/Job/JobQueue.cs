using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace dk.dalvilix.Job
{
    /// <summary>
    /// Runs queued jobs on at most MaxConcurrent threads of its own, the highest priority first and in the order they
    /// came within one priority. AllDone is set while nothing is queued or running.
    /// </summary>
    public class JobQueue<TPriority> : IJobQueue<TPriority>, IDisposable
    {
        private readonly SortedDictionary<TPriority, Queue<IJob>> queued = new SortedDictionary<TPriority, Queue<IJob>>(Comparer<TPriority>.Create((a, b) => Comparer<TPriority>.Default.Compare(b, a)));
        private readonly List<IJob> running = new List<IJob>();
        private readonly ManualResetEvent allDone = new ManualResetEvent(true);
        private readonly bool background;
        private int threads;
        private bool disposed;

        public JobQueue(int maxConcurrent, bool background = true)
        {
            MaxConcurrent = maxConcurrent;
            this.background = background;
        }

        public int MaxConcurrent { get; set; }

        public bool Terminated { get; set; }

        /// <summary>Jobs waiting to run.</summary>
        public int Count
        {
            get { lock (queued) return queued.Values.Sum(q => q.Count); }
        }

        /// <summary>Jobs waiting or running.</summary>
        public int CountAllJobs
        {
            get { lock (queued) return queued.Values.Sum(q => q.Count) + running.Count; }
        }

        public WaitHandle AllDone
        {
            get { return allDone; }
        }

        public bool Enqueue(IJob job, TPriority priority)
        {
            lock (queued)
            {
                if (disposed || Terminated)
                    throw new QueueAbortException("Køen er lukket");
                if (!queued.TryGetValue(priority, out Queue<IJob> q))
                    queued[priority] = q = new Queue<IJob>();
                q.Enqueue(job);
                allDone.Reset();
                if (threads < Math.Max(1, MaxConcurrent))
                {
                    threads++;
                    new Thread(Work) { IsBackground = background, Name = "JobQueue" }.Start();
                }
            }
            return true;
        }

        /// <summary>An executer that runs an action as a job of this queue with the given priority.</summary>
        public Action<Action> GetPriorityExecuter(TPriority priority)
        {
            return action => Enqueue(new DelegatedJob<object>(job => action()), priority);
        }

        /// <summary>Drops the waiting jobs and asks the running ones to return.</summary>
        public void DoTerminate()
        {
            lock (queued)
            {
                Terminated = true;
                queued.Clear();
                running.ForEach(j => j.Terminated = true);
                if (running.Count == 0)
                    allDone.Set();
            }
        }

        public void Dispose()
        {
            lock (queued)
            {
                disposed = true;
                queued.Clear();
                Monitor.PulseAll(queued);
            }
        }

        private void Work()
        {
            while (true)
            {
                IJob job;
                lock (queued)
                {
                    var q = queued.Values.FirstOrDefault(x => x.Count > 0);
                    if (q == null || threads > Math.Max(1, MaxConcurrent))
                    {
                        threads--;
                        if (running.Count == 0 && q == null)
                            allDone.Set();
                        return;
                    }
                    job = q.Dequeue();
                    running.Add(job);
                }
                try
                {
                    job.Execute();
                }
                catch (Exception)
                {
                    // A job's own error handler decides what an exception means; the queue goes on.
                }
                finally
                {
                    lock (queued)
                        running.Remove(job);
                }
            }
        }
    }

    /// <summary>A job queue with int priorities.</summary>
    public class JobQueue : JobQueue<int>
    {
        private readonly int defaultPriority;

        public JobQueue(int maxConcurrent, bool background = true, int defaultPriority = 0) : base(maxConcurrent, background)
        {
            this.defaultPriority = defaultPriority;
        }

        /// <summary>Runs func as a job; with wait the call returns when it is done.</summary>
        public IAsyncRes<T> AsyncExec<T>(Func<T> func, bool wait)
        {
            IAsyncRes<T> res = FuncExtensions.BindAsyncExecTo(func, GetPriorityExecuter(defaultPriority), false)();
            if (wait)
                res.Done.WaitOne();
            return res;
        }
    }

    /// <summary>Hands jobs of one priority type on to a queue of another.</summary>
    public class JobQueuePriorityWrapper<TFrom, TTo> : IJobQueue<TFrom>
    {
        private readonly IJobQueue<TTo> queue;
        private readonly Func<TFrom, TTo> map;

        public JobQueuePriorityWrapper(IJobQueue<TTo> queue, Func<TFrom, TTo> map)
        {
            this.queue = queue;
            this.map = map;
        }

        public bool Enqueue(IJob job, TFrom priority)
        {
            return queue.Enqueue(job, map(priority));
        }
    }
}
