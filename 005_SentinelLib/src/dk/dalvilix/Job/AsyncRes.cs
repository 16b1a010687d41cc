using System;
using System.Collections.Generic;
using System.Threading;

namespace dk.dalvilix.Job
{
    /// <summary>The result of work that finishes later: a value or an exception.</summary>
    public interface IAsyncRes<T>
    {
        WaitHandle Done { get; }

        void Subscribe(Action<object, T, Exception> finished);
    }

    public class AsyncRes<T> : IAsyncRes<T>
    {
        private readonly ManualResetEvent done = new ManualResetEvent(false);
        private readonly List<Action<object, T, Exception>> subscribers = new List<Action<object, T, Exception>>();
        private bool finished;
        private T result;
        private Exception exception;

        public WaitHandle Done
        {
            get { return done; }
        }

        public void Finish(T result, Exception exception)
        {
            List<Action<object, T, Exception>> toCall;
            lock (subscribers)
            {
                if (finished)
                    return;
                finished = true;
                this.result = result;
                this.exception = exception;
                toCall = new List<Action<object, T, Exception>>(subscribers);
            }
            done.Set();
            toCall.ForEach(s => s(this, result, exception));
        }

        public void Subscribe(Action<object, T, Exception> finished)
        {
            lock (subscribers)
            {
                if (!this.finished)
                {
                    subscribers.Add(finished);
                    return;
                }
            }
            finished(this, result, exception);
        }
    }

    public static class IAsyncResExtensions
    {
        public static void OnFinished<T>(this IAsyncRes<T> res, Action<object, T, Exception> finished)
        {
            res.Subscribe(finished);
        }
    }

    public static class FuncExtensions
    {
        /// <summary>Binds func to an executer: each call of the result runs func there (or here, when inline).</summary>
        public static Func<IAsyncRes<T>> BindAsyncExecTo<T>(this Func<T> func, Action<Action> executer, bool inline)
        {
            return () =>
            {
                AsyncRes<T> res = new AsyncRes<T>();
                Action run = () =>
                {
                    T value = default(T);
                    Exception ex = null;
                    try
                    {
                        value = func();
                    }
                    catch (Exception e)
                    {
                        ex = e;
                    }
                    res.Finish(value, ex);
                };
                if (inline)
                    run();
                else
                    executer(run);
                return res;
            };
        }
    }

    public static class IEnumerableAsyncFuncExtensions
    {
        /// <summary>
        /// Runs the steps one after the other; combine gets each step's result and says whether to go on.
        /// The whole gives the result and exception combine collected. A step that finishes before it is subscribed to
        /// (inline, or on a fast executer) is followed in the same loop, so a long run of them does not deepen the stack.
        /// </summary>
        public static Func<IAsyncRes<TRes>> Sequential<T, TRes>(this IEnumerable<Func<IAsyncRes<T>>> steps, Func<ThreadSafeReference<TRes>, ThreadSafeReference<Exception>, T, Exception, bool> combine)
        {
            return () =>
            {
                AsyncRes<TRes> all = new AsyncRes<TRes>();
                ThreadSafeReference<TRes> tres = new ThreadSafeReference<TRes>();
                ThreadSafeReference<Exception> tex = new ThreadSafeReference<Exception>();
                IEnumerator<Func<IAsyncRes<T>>> step = steps.GetEnumerator();
                Action next = null;
                next = () =>
                {
                    while (step.MoveNext())
                    {
                        // 0: running, 1: the loop returned (the callback goes on), 2: finished at once (the loop goes on)
                        int state = 0;
                        step.Current().Subscribe((s, r, e) =>
                        {
                            if (!combine(tres, tex, r, e))
                                all.Finish(tres.Value, tex.Value);
                            else if (Interlocked.CompareExchange(ref state, 2, 0) == 1)
                                next();
                        });
                        if (Interlocked.CompareExchange(ref state, 1, 0) != 2)
                            return;
                    }
                    all.Finish(tres.Value, tex.Value);
                };
                next();
                return all;
            };
        }
    }

    public class ThreadSafeReference<T>
    {
        private T value;

        public bool HasValue { get; private set; }

        public T Value
        {
            get { lock (this) return value; }
            set { lock (this) { this.value = value; HasValue = true; } }
        }

        public void SetIfNotSet(T newValue)
        {
            lock (this)
            {
                if (!HasValue)
                    Value = newValue;
            }
        }
    }
}
