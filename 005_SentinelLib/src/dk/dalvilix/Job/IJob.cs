using System;

namespace dk.dalvilix.Job
{
    /// <summary>A unit of work run by a job queue.</summary>
    public interface IJob
    {
        /// <summary>Set when the queue asks the running job to return as soon as it can.</summary>
        bool Terminated { get; set; }

        void Execute();
    }

    public interface IJobQueue<TPriority>
    {
        bool Enqueue(IJob job, TPriority priority);
    }

    /// <summary>Thrown by Enqueue on a queue that is terminated or disposed.</summary>
    public class QueueAbortException : Exception
    {
        public QueueAbortException(string message) : base(message)
        {
        }
    }
}
