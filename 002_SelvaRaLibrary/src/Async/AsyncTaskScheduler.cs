/*
 * Runs queued tasks one at a time on a single long-running background worker, fed through a
 * BlockingCollection over a producer-consumer collection, which by default is a FIFO
 * ConcurrentQueue. Initialize must be called once before EnqueueTask, which otherwise throws.
 * Enqueued tasks run in the collection's take order as long as CanExecute still allows them.
 * Dispose stops intake and waits up to DisposeTimeout for the worker. It then aborts every task
 * left in the queue that can still execute.
 */
namespace SelvaRa.Library.Async
{
    public class AsyncTaskScheduler : System.IDisposable
    {
        #region "Properties"

        public bool IsInitialized { get; private set; }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Milliseconds Dispose waits for the worker; -1 waits without limit.
        /// </summary>
        public int DisposeTimeout { get; set; }

        #endregion


        #region "Worker Threads"

        public const int DEFAULT_DISPOSE_TIMEOUT = -1;

        private System.Collections.Concurrent.BlockingCollection<IAsyncTask> _taskQueue;
        /// <summary>
        /// Set by Dispose so the worker exits after its current task instead of draining the queue.
        /// </summary>
        private bool _shutdown;
        private System.Threading.Tasks.Task _processingTask;

        public AsyncTaskScheduler() : this(new System.Collections.Concurrent.ConcurrentQueue<IAsyncTask>())
        { }

        /// <summary>
        /// The collection decides take order; a stack-like collection, for instance, would run the
        /// newest task first.
        /// </summary>
        public AsyncTaskScheduler(System.Collections.Concurrent.IProducerConsumerCollection<IAsyncTask> collection)
        {
            _taskQueue = new System.Collections.Concurrent.BlockingCollection<IAsyncTask>(collection);
            DisposeTimeout = DEFAULT_DISPOSE_TIMEOUT;
        }

        ~AsyncTaskScheduler()
        {
            Dispose(false);
        }

        /// <summary>
        /// If Add fails, for instance after CompleteAdding, the task is aborted rather than the
        /// error thrown, and its result is still returned so callers see the Aborted status.
        /// </summary>
        public IAsyncTaskResult EnqueueTask(IAsyncTask task)
        {
            if (task == null)
                throw new System.ArgumentNullException(nameof(task));

            AssertIsInitialized();
            AssertIsNotDisposed();

            try
            {
                _taskQueue.Add(task);
            }
            catch (System.Exception ex)
            {
                task.Abort(ex.Message);
            }

            return task.TaskResult;
        }

        /// <summary>
        /// Cast with as, so the result is null if it does not implement the generic interface.
        /// </summary>
        public IAsyncTaskResult<T> EnqueueTask<T>(IAsyncTask<T> task)
        {
            return EnqueueTask((IAsyncTask)task) as IAsyncTaskResult<T>;
        }

        /// <summary>
        /// Take blocks until an item arrives; once adding is completed and the queue is empty it
        /// throws, the error is swallowed, nextTask stays null and the loop condition ends the
        /// worker. Tasks whose CanExecute is false, such as ones aborted while queued, are dropped.
        /// </summary>
        private void ProcessTaskQueue()
        {
            while (!_shutdown && !_taskQueue.IsCompleted)
            {
                IAsyncTask nextTask = null;
                try
                {
                    nextTask = _taskQueue.Take();
                }
                catch (System.ObjectDisposedException)
                {
                }
                catch { }

                if (nextTask != null && nextTask.CanExecute())
                {
                    if (!IsDisposed)
                    {
                        try
                        {
                            nextTask.Execute();
                        }
                        catch (System.Exception ex)
                        {
                            nextTask.Fail(ex.Message, ex);
                        }
                    }
                    else
                        nextTask.Abort("Task scheduler disposed");
                }
            }
        }

        /// <summary>
        /// Throws if called twice or after disposal. LongRunning asks for a dedicated thread, since
        /// the worker blocks for the scheduler's whole lifetime.
        /// </summary>
        public virtual void Initialize()
        {
            AssertIsNotDisposed();
            if (IsInitialized)
                throw new System.InvalidOperationException("Already initialized");

            IsInitialized = true;

            // Launch an async thread to process future tasks
            _processingTask = System.Threading.Tasks.Task.Factory.StartNew(() => { ProcessTaskQueue(); }, System.Threading.Tasks.TaskCreationOptions.LongRunning);
        }

        protected void AssertIsInitialized()
        {
            if (!IsInitialized)
                throw new System.InvalidOperationException("Not initialized");
        }
        protected void AssertIsNotDisposed()
        {
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().ToString());
        }

        #endregion

        #region "Dispose Methods"

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path does work; the finalizer path leaves queue and worker alone.
        /// CompleteAdding wakes a worker blocked in Take on an empty queue. If the wait times out,
        /// the worker task is not disposed. IsDisposed is set last, after the leftover items are
        /// drained by TryTake.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The worker stops after its current task, and items still in the queue are
                // aborted.
                _shutdown = true;
                _taskQueue.CompleteAdding();

                if (_processingTask != null && _processingTask.Wait(DisposeTimeout))
                    _processingTask.Dispose();

                IAsyncTask pendingTask;
                while (_taskQueue.TryTake(out pendingTask))
                {
                    if (pendingTask != null && pendingTask.CanExecute())
                        pendingTask.Abort("Task scheduler disposed");
                }

                _taskQueue.Dispose();
                IsDisposed = true;
            }
        }
        #endregion
    }
}
