using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace SelvaRa.Library.Scheduling
{
    /// <summary>
    /// Asynchronous Task Scheduler for handling tasks and exceptions
    /// </summary>
    public class AsyncTaskScheduler : TaskScheduler, IDisposable
    {
        #region Fields

        /// <summary>
        /// A single long-running worker that takes queued tasks one at a time, so tasks never run
        /// at the same time.
        /// </summary>
        private readonly Task _processingTask;

        /// <summary>
        /// Collection of tasks waiting for execution
        /// </summary>
        private BlockingCollection<Task> _tasks = new BlockingCollection<Task>();

        /// <summary>
        /// Time to wait for scheduled tasks to complete before disposing the scheduler
        /// </summary>
        private int _disposeWaitTime = 5000;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Responsible for handling tasks in an asynchronous manner
        /// </summary>
        /// <param name="disposeWaitTime"> Approximate time to wait for tasks to complete when disposing the scheduler</param>
        public AsyncTaskScheduler(int disposeWaitTime = 5000)
        {
            // LongRunning asks for a dedicated thread instead of a pool thread, because this loop
            // blocks until adding is completed.
            _processingTask = Task.Factory.StartNew(Execute, TaskCreationOptions.LongRunning);
            // Set after the worker starts; the worker never reads it, so the order does not
            // matter.
            _disposeWaitTime = disposeWaitTime;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Awaits execution of tasks
        /// </summary>
        private void Execute()
        {
            // Blocks while the queue is empty and ends once CompleteAdding is called and the
            // remaining tasks are drained.
            foreach (var task in _tasks.GetConsumingEnumerable())
                this.TryExecuteTask(task);
        }

        /// <summary>
        /// Overriden method for getting scheduled tasks
        /// </summary>
        /// <returns> An array of scheduled tasks</returns>
        protected override IEnumerable<Task> GetScheduledTasks()
        {
            // Snapshot for debuggers; it does not remove anything from the queue.
            return _tasks.ToArray();
        }

        /// <summary>
        /// Overriden method for queueing a task
        /// </summary>
        /// <param name="task"> The task to be queued </param>
        protected override void QueueTask(Task task)
        {
            // A task queued after Dispose has begun is silently dropped and never runs; Add can
            // still throw if adding completes between this check and the call.
            if (task != null && !_tasks.IsAddingCompleted)
                _tasks.Add(task);
        }

        /// <summary>
        /// Overriden method for trying to execute a task inline
        /// </summary>
        /// <param name="task"> The task to be executed inline </param>
        /// <param name="taskWasPreviouslyQueued"> Whether the task was already queued to avoid scheduling it again </param>
        /// <returns> Whether the task was executed </returns>
        protected override Boolean TryExecuteTaskInline(Task task, Boolean taskWasPreviouslyQueued)
        {
            // Never runs tasks inline, so every task runs on the worker thread in queue order.
            return false;
        }
        /// <summary>
        /// Pending tasks keep running until the wait time runs out; after that the collection is
        /// disposed even if the worker is still draining.
        /// </summary>
        public void Dispose()
        {
            // stop accepting new tasks
            _tasks.CompleteAdding();

            // wait for the processing task to complete
            if (_processingTask != null && _processingTask.Wait(_disposeWaitTime))
            {
                // Disposed only when the worker finished in time; a task that is still running
                // cannot be disposed.
                _processingTask.Dispose();
            }

            // dispose
            _tasks.Dispose();
        }

        #endregion Methods
    }
}
