using System;
using System.Collections.Generic;
using System.Threading;
using dk.welvelio.Log;

namespace dk.dalvilix.Util
{
    public delegate void TaskCallback(Task sender);

    public interface ITask
    {
        void Start();

        void Stop();
    }

    /// <summary>A task that calls its callback on a thread-pool thread each time NextRun says.</summary>
    public abstract class Task : ITask
    {
        private readonly TaskCallback callback;
        private Timer timer;
        private DateTime planned;
        private bool stopped;

        protected Task(TaskCallback callback)
        {
            this.callback = callback;
        }

        /// <summary>When the task runs next, after now.</summary>
        protected abstract DateTime NextRun(DateTime now);

        public void Start()
        {
            lock (this)
            {
                stopped = false;
                Plan();
            }
        }

        public void Stop()
        {
            lock (this)
            {
                stopped = true;
                timer?.Dispose();
            }
        }

        private void Plan()
        {
            planned = NextRun(DateTime.Now);
            Arm();
        }

        private void Arm()
        {
            long due = (long)Math.Ceiling(Math.Max(0, (planned - DateTime.Now).TotalMilliseconds));
            timer?.Dispose();
            timer = new Timer(Run, null, Math.Min(due, int.MaxValue), Timeout.Infinite);
        }

        private void Run(object state)
        {
            // a timer may fire a little early, or long before a time more than 24 days ahead: wait for the planned time
            lock (this)
            {
                if (stopped)
                    return;
                if (DateTime.Now < planned)
                {
                    Arm();
                    return;
                }
            }
            try
            {
                callback(this);
            }
            catch (Exception e)
            {
                Logs.doTryLog("Fejl i planlagt opgave: " + e, LogSeverity.Error);
            }
            lock (this)
            {
                if (!stopped)
                    Plan();
            }
        }
    }

    /// <summary>Runs first at firstRun (at once when that has passed) and then every intervalSeconds.</summary>
    public class RepeatingTask : Task
    {
        private DateTime next;
        private readonly int intervalSeconds;

        public RepeatingTask(DateTime firstRun, int intervalSeconds, TaskCallback callback) : base(callback)
        {
            next = firstRun;
            this.intervalSeconds = intervalSeconds;
        }

        protected override DateTime NextRun(DateTime now)
        {
            DateTime run = next;
            next = (run > now ? run : now).AddSeconds(intervalSeconds);
            return run;
        }

        public override string ToString()
        {
            return "hvert " + intervalSeconds + ". sekund fra " + next.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>
    /// The named tasks of the program (a name is a string or a DayOfWeek); adding a name that is there replaces its task.
    /// lastCall (when the scheduled work last succeeded) and maxInterval (minutes) are read by tasks that run at fixed
    /// times: when more than maxInterval minutes have passed since lastCall, such a task runs once at its start.
    /// </summary>
    public static class Schedule
    {
        private static readonly Dictionary<object, ITask> tasks = new Dictionary<object, ITask>();

        public static DateTime lastCall { get; set; }

        public static int maxInterval { get; set; }

        public static void add(string name, ITask task)
        {
            Add(name, task);
        }

        public static void add(DayOfWeek day, ITask task)
        {
            Add(day, task);
        }

        public static void remove(string name)
        {
            Remove(name);
        }

        public static void remove(DayOfWeek day)
        {
            Remove(day);
        }

        private static void Add(object name, ITask task)
        {
            lock (tasks)
            {
                Remove(name);
                tasks[name] = task;
                Logs.doTryLog("Planlagt opgave " + name + ": " + task, LogSeverity.Info);
                task.Start();
            }
        }

        private static void Remove(object name)
        {
            lock (tasks)
            {
                if (tasks.TryGetValue(name, out ITask task))
                {
                    task.Stop();
                    tasks.Remove(name);
                }
            }
        }
    }
}
