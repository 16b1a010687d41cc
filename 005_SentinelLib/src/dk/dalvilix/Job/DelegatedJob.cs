/*
 * Runs one job made of delegates. Execute calls initialize, execute and success in that order, and
 * an exception from any of them goes to error. When error is null, the exception is rethrown to
 * the caller instead. cleanUp runs in every case.
 */
using System;

namespace dk.dalvilix.Job
{
    /// <summary>
    /// A job whose steps are delegates: initialize, execute, then success or error, and always cleanUp.
    /// </summary>
    public class DelegatedJob<T> : IJob
    {
        private readonly Action<DelegatedJob<T>> initialize, execute, success, cleanUp;
        private readonly Action<DelegatedJob<T>, Exception> error;

        public DelegatedJob(T context, Action<DelegatedJob<T>> initialize, Action<DelegatedJob<T>> execute, Action<DelegatedJob<T>> success, Action<DelegatedJob<T>, Exception> error, Action<DelegatedJob<T>> cleanUp)
        {
            Context = context;
            this.initialize = initialize;
            this.execute = execute;
            this.success = success;
            this.error = error;
            this.cleanUp = cleanUp;
        }

        /// <summary>
        /// Only execute is set, so Context is default(T) and the other steps are skipped.
        /// </summary>
        public DelegatedJob(Action<DelegatedJob<T>> execute) : this(default(T), null, execute, null, null, null)
        {
        }

        public T Context { get; }

        public bool Terminated { get; set; }

        public void Execute()
        {
            try
            {
                initialize?.Invoke(this);
                execute(this);
                success?.Invoke(this);
            }
            catch (Exception e)
            {
                // With no error handler, `throw;` keeps the original stack trace; cleanUp still
                // runs first in the finally.
                if (error == null)
                    throw;
                error(this, e);
            }
            finally
            {
                // cleanUp also runs after a rethrow, so it must not count on success having run.
                cleanUp?.Invoke(this);
            }
        }
    }
}
