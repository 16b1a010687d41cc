using System.Collections.Generic;

namespace dk.dalvilix.ThreadQueue
{
    /// <summary>A queue that several threads share; Dequeue gives null when it is empty.</summary>
    public class ThreadQueue
    {
        private readonly Queue<object> queue = new Queue<object>();

        public void Enqueue(object item)
        {
            lock (queue)
                queue.Enqueue(item);
        }

        public object Dequeue()
        {
            lock (queue)
                return queue.Count > 0 ? queue.Dequeue() : null;
        }

        public int Count()
        {
            lock (queue)
                return queue.Count;
        }
    }
}
