/*
 * Runs queued tasks one at a time, in the order they were queued, on thread-pool threads.
 * QueueTask appends to a shared linked list. When no worker is active, it starts a single pool
 * work item that drains the list until it is empty. A counter guarded by the same lock keeps the
 * number of workers at one or less. A task may run inline only on that worker's thread, which
 * preserves the one-at-a-time order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SelvaRa.Library
{
    public class OrderedTaskScheduler : TaskScheduler
    {
        // Indicates whether the current thread is processing work items.
        [ThreadStatic]
        private static Boolean _currentThreadIsProcessingItems;

        /// <summary>
        /// Holds 0 or 1, counting the active draining work item. It changes only while the _tasks
        /// lock is held, which keeps the check in QueueTask and the decrement in the worker
        /// consistent.
        /// </summary>
        private int _delegatesQueuedOrRunning = 0; // Created to juggle self thread pool
        /// <summary>
        /// FIFO queue of pending tasks, which is also the lock object for every access to the queue
        /// and the counter.
        /// </summary>
        readonly LinkedList<Task> _tasks = new LinkedList<Task>();

        // QueueTask
        protected sealed override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);
                // Only a task queued while the scheduler is idle starts a worker. Later tasks are
                // picked up by the loop that is already running.
                if (_delegatesQueuedOrRunning < 1)  // Reduce the number to one to manage flow in accourance to lock requests
                {
                    ++_delegatesQueuedOrRunning; // Created to juggle self thread pool
                    NotifyThreadPoolOfPendingWork();
                }
            }
        }
        private void NotifyThreadPoolOfPendingWork()
        {
            ThreadPool.UnsafeQueueUserWorkItem(
                 _ =>
                 {
                     // Marks this pool thread so TryExecuteTaskInline can recognise it. The
                     // finally block clears the mark because the thread goes back to the pool.
                     _currentThreadIsProcessingItems = true;
                     try
                     {
                         while (true)
                         {
                             Task task;
                             lock (_tasks)
                             {
                                 // The decrement happens inside the lock before the worker exits.
                                 // A concurrent QueueTask therefore either sees this worker still
                                 // running, so its task is drained here, or sees 0 and starts a
                                 // new worker.
                                 if (_tasks.Count == 0)
                                 {
                                     --_delegatesQueuedOrRunning; // Created to juggle self thread pool
                                     break;
                                 }

                                 task = _tasks.First.Value;
                                 _tasks.RemoveFirst();
                             }

                             // Runs outside the lock, so a task that queues more work does not
                             // block on it.
                             TryExecuteTask(task);
                         }
                     }
                     finally
                     {
                         _currentThreadIsProcessingItems = false;
                     }
                 },
                 null
             );
        }
        // TryExecuteTaskInline
        protected sealed override Boolean TryExecuteTaskInline(Task task, Boolean taskWasPreviouslyQueued)
        {
            // Inlining is refused on any thread other than the worker, so no caller runs a task
            // alongside it.
            if (!_currentThreadIsProcessingItems)
            {
                return false;
            }

            if (taskWasPreviouslyQueued)
            {
                // Takes the task out of the queue so the worker loop does not pick it up again.
                TryDequeue(task);
            }

            return TryExecuteTask(task);
        }

        // TryDequeue
        protected sealed override Boolean TryDequeue(Task task)
        {
            lock (_tasks)
            {
                return _tasks.Remove(task);
            }
        }

        // Gets the maximum concurrency level supported by self scheduler.
        public sealed override Int32 MaximumConcurrencyLevel { get { return 1; } }

        // GetScheduledTasks
        protected sealed override IEnumerable<Task> GetScheduledTasks()
        {
            var lockTaken = false;
            try
            {
                // Tries the lock without waiting. If the lock is held, NotSupportedException
                // reports that no snapshot is available. ToArray returns a copy, so callers cannot
                // change the queue.
                Monitor.TryEnter(_tasks, ref lockTaken);
                if (lockTaken)
                {
                    return _tasks.ToArray();
                }

                throw new NotSupportedException();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_tasks);
                }
            }
        }
    }
}
