/*
 * Wraps a delegate as a one-shot unit of work whose status only moves forward in the declared
 * order of AsyncTaskStatus. Execute runs the delegate on the caller's thread and records success
 * or failure. Abort and Fail can also be called from other threads; only the first transition to a
 * terminal state counts. That transition runs the completion callback and then signals a
 * manual-reset event that Wait and WaitAll block on. A nested result object forwards the same live
 * state read-only, and ResetTask returns the task to NotStarted so it can run again.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Library.Async
{
    public class AsyncTask : IAsyncTask
    {
        #region "Properties"

        /// <summary>
        /// The work itself; for parameterized tasks this is a closure that already holds the
        /// parameter.
        /// </summary>
        protected Action Task { get; set; }
        protected Action TaskCompleteCallback { get; set; }
        public IAsyncTaskResult TaskResult { get; protected set; }
        /// <summary>
        /// Starts unsignaled, is set by OnTaskComplete after the callback, and is cleared again by
        /// ResetTask.
        /// </summary>
        protected System.Threading.ManualResetEvent TaskCompleteWaitHandle { get; private set; }
        public object TaskParams { get; protected set; }
        public object AsyncState { get; protected set; }

        public AsyncTaskStatus Status { get; protected set; }
        public string StatusDetails { get; protected set; }
        public System.Exception StatusException { get; protected set; }
        /// <summary>
        /// Once this is true, UpdateProgress refuses any further status change.
        /// </summary>
        public bool IsDone { get { return Status == AsyncTaskStatus.Aborted || Status == AsyncTaskStatus.Failed || Status == AsyncTaskStatus.Successful; } }

        #endregion


        #region "Task Creation and Initialization"

        // Task without a parameter
        public static AsyncTask CreateTask(Action task, Action<IAsyncTaskResult> callback = null, object asyncState = null)
        {
            return new AsyncTask(task, null, callback, asyncState);
        }

        // Task with a parameter
        public static AsyncTask CreateTask<TParam>(Action<TParam> task, TParam taskParams, Action<IAsyncTaskResult> callback = null, object asyncState = null)
        {
            // The lambda captures taskParams, so the value the task sees is fixed when the task is
            // created.
            return new AsyncTask(() => { task(taskParams); }, taskParams, callback, asyncState);
        }

        protected AsyncTask()
        {
            TaskCompleteWaitHandle = new System.Threading.ManualResetEvent(false);

            Status = AsyncTaskStatus.NotStarted;
            StatusDetails = string.Empty;
        }

        private AsyncTask(Action task, object taskParams = null, Action<IAsyncTaskResult> callback = null, object asyncState = null) : this()
        {
            AsyncState = asyncState;

            Task = task;
            TaskParams = taskParams;
            TaskResult = new AsyncTaskResult(this);

            // Wrapped so OnTaskComplete can invoke it without arguments; with no callback the
            // field stays null and completion only signals the handle.
            if (callback != null)
                TaskCompleteCallback = () => { callback(TaskResult); };
        }

        /// <summary>
        /// Clears only status, details and the wait handle, not StatusException or the callback, so
        /// the same instance can be queued again, as the periodic scheduler does after each run.
        /// </summary>
        public virtual void ResetTask()
        {
            Status = AsyncTaskStatus.NotStarted;
            StatusDetails = string.Empty;
            TaskCompleteWaitHandle.Reset();
        }

        #endregion

        #region "Task Completion"

        /// <summary>
        /// Changes Status under a lock, only to a later enum value and never once done; e.g. from
        /// InProgress a Successful update succeeds, but a later Abort returns false and changes
        /// nothing. Details and exception are overwritten together, so the InProgress update clears
        /// them.
        /// </summary>
        private bool UpdateProgress(AsyncTaskStatus newStatus, string details = null, System.Exception ex = null)
        {
            bool isUpdated = false;
            lock (this)
            {
                if (newStatus > Status && !IsDone)
                {
                    Status = newStatus;
                    StatusDetails = details;
                    StatusException = ex;
                    isUpdated = true;
                }
            }
            return isUpdated;
        }

        protected virtual void CompleteTask(AsyncTaskStatus newStatus, string reason = null, System.Exception ex = null)
        {
            // Only the call that actually reaches a terminal state fires completion, so the
            // callback and handle fire once per run even if Abort races Success.
            if (UpdateProgress(newStatus, reason, ex) && IsDone)
                OnTaskComplete();
        }

        public void Abort(string reason = null)
        {
            CompleteTask(AsyncTaskStatus.Aborted, reason);
        }
        public void Fail(string reason = null, System.Exception ex = null)
        {
            CompleteTask(AsyncTaskStatus.Failed, reason, ex);
        }
        protected void Success()
        {
            CompleteTask(AsyncTaskStatus.Successful);
        }

        public virtual bool CanExecute()
        {
            return (Status == AsyncTaskStatus.NotStarted);
        }

        /// <summary>
        /// Does nothing if already done, e.g. after an Abort while queued; CanExecute is not
        /// checked here. An exception from the delegate becomes Fail with its message and does not
        /// reach the caller.
        /// </summary>
        public void Execute()
        {
            try
            {
                if (!IsDone)
                {
                    UpdateProgress(AsyncTaskStatus.InProgress);
                    Task();
                    Success();
                }
            }
            catch (System.Exception ex)
            {
                Fail(ex.Message, ex);
            }
        }

        #endregion

        #region "Idling and Event Signaling"

        /// <summary>
        /// Callback exceptions are swallowed so the wait handle is still set; waiters are released
        /// only after the callback returns.
        /// </summary>
        protected virtual void OnTaskComplete()
        {
            if (TaskCompleteCallback != null)
            {
                try
                {
                    TaskCompleteCallback();
                }
                catch {}
            }

            TaskCompleteWaitHandle.Set();
        }

        public bool Wait(int msTimeout = -1)
        {
            return TaskCompleteWaitHandle.WaitOne(msTimeout);
        }
        /// <summary>
        /// Gathers the given tasks' handles for WaitHandle.WaitAll, which returns false on timeout;
        /// -1 waits without limit.
        /// </summary>
        public bool WaitAll(IEnumerable<AsyncTask> tasks, int msTimeout = -1)
        {
            var waitHandles = new List<System.Threading.WaitHandle>();
            foreach (var task in tasks)
                waitHandles.Add(task.TaskCompleteWaitHandle);
            return System.Threading.WaitHandle.WaitAll(waitHandles.ToArray(), msTimeout);
        }

        #endregion

        protected class AsyncTaskResult : IAsyncTaskResult
        {
            #region "Properties"

            protected AsyncTask _parent;

            public object AsyncState { get { return _parent.AsyncState; } }
            public object TaskParams { get { return _parent.TaskParams; } }

            public AsyncTaskStatus Status { get { return _parent.Status; } }
            public string StatusDetails { get { return _parent.StatusDetails; } }
            public System.Exception StatusException { get { return _parent.StatusException; } }
            public bool IsDone { get { return _parent.IsDone; } }

            #endregion


            public AsyncTaskResult(AsyncTask parent)
            {
                _parent = parent;
            }

            public void Abort(string reason = null)
            {
                _parent.Abort(reason);
            }

            public bool Wait(int msTimeout = -1)
            {
                return _parent.Wait(msTimeout);
            }

            /// <summary>
            /// Each item is cast to AsyncTaskResult to reach its parent, so only results created by
            /// AsyncTask are accepted; any other type throws InvalidCastException.
            /// </summary>
            public bool WaitAll(IEnumerable<IAsyncTaskResult> tasks, int msTimeout = -1)
            {
                List<AsyncTask> taskList = new List<AsyncTask>();
                foreach (AsyncTaskResult task in tasks)
                    taskList.Add(task._parent);

                return _parent.WaitAll(taskList, msTimeout);
            }
        }
    }
}
