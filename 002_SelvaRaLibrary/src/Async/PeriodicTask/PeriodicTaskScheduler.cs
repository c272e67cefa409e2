/*
 * Extends the queued scheduler with a dedicated thread that enqueues registered tasks again and
 * again at fixed rates. Each registration is wrapped in a private PeriodicTask holding a
 * stopwatch, a carry-over offset and a repetition count. Each loop pass snapshots the list,
 * enqueues due tasks and removes schedules whose count reached zero. It then sleeps on an
 * auto-reset event until the next due time or until a public method changes the schedules. The
 * wrapper runs the inner task on the base worker, reports unsuccessful runs to an error callback
 * and resets the inner task so it can be queued again. Initialize must be called before
 * StartSchedules, because the loop enqueues through EnqueueTask.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SelvaRa.Library.Async.PeriodicTask
{
    public class PeriodicTaskScheduler : AsyncTaskScheduler
    {
        #region "Properties"

        /// <summary>
        /// Returns a snapshot array of the inner tasks, so callers can enumerate it while the
        /// scheduling thread edits the list.
        /// </summary>
        public IEnumerable<IAsyncTask> ScheduledTasks
        {
            get
            {
                lock (_periodicTaskList) { return _periodicTaskList.Select(task => task.MainTask).ToArray(); }
            }
        }

        public bool IsStarted { get { return _periodicSchedulingEnabled; } }

        #endregion

        #region "Task Scheduling"

        /// <summary>
        /// Shared by public callers and the scheduling thread; every access locks the list itself.
        /// </summary>
        private List<PeriodicTask> _periodicTaskList = new List<PeriodicTask>();
        private bool _periodicSchedulingEnabled = false;

        private System.Threading.Thread _schedulingThread;
        /// <summary>
        /// Wakes the scheduling loop early; being auto-reset, several Set calls before the loop
        /// waits give a single wake-up.
        /// </summary>
        private System.Threading.AutoResetEvent _unscheduledEvent = new System.Threading.AutoResetEvent(false);
        private bool _shutdown;

        /// <summary>
        /// The thread starts here, but its first pass finds scheduling disabled and waits on the
        /// event until StartSchedules or a schedule change signals it.
        /// </summary>
        public PeriodicTaskScheduler()
        {
            _schedulingThread = new System.Threading.Thread(RunSchedules);
            _schedulingThread.Start();
        }

        public void StartSchedules()
        {
            AssertIsNotDisposed();
            
            _periodicSchedulingEnabled = true;
            _unscheduledEvent.Set();
        }
        public void StopSchedules()
        {
            AssertIsNotDisposed();

            _periodicSchedulingEnabled = false;
            _unscheduledEvent.Set();
        }

        /// <summary>
        /// A reps value of -1 repeats without end, because only positive counts are decremented.
        /// With runImmediately the first run is due as soon as schedules start; otherwise one full
        /// rate must pass first.
        /// </summary>
        public void SchedulePeriodicTask(IAsyncTask task, TimeSpan rate, int reps = -1, Action<IAsyncTaskResult> scheduleCompleteCallback = null, Action<IAsyncTaskResult> errorCallback = null, bool allowScheduleOverlap = true, bool runImmediately = true)
        {
            var periodicTask = new PeriodicTask(task, rate, reps, scheduleCompleteCallback, errorCallback, allowScheduleOverlap, runImmediately);
            lock (_periodicTaskList) { _periodicTaskList.Add(periodicTask); }

            _unscheduledEvent.Set();
        }
        /// <summary>
        /// Only the first matching entry is removed; a run already in the queue still executes.
        /// </summary>
        public void RemovePeriodicTask(IAsyncTask task)
        {
            AssertIsNotDisposed();

            lock (_periodicTaskList)
            {
                var persistentTask = _periodicTaskList.FirstOrDefault(p => p.MainTask == task);
                if (persistentTask != null)
                    _periodicTaskList.Remove(persistentTask);
            }
        }

        /// <summary>
        /// The new rate applies to the current period, since the time till the next run is
        /// recomputed from it on each pass; e.g. cutting the rate from 10 s to 2 s after 3 s have
        /// elapsed makes the task due at once.
        /// </summary>
        public void ModifyScheduledTask(IAsyncTask task, TimeSpan rate, int reps = -1)
        {
            lock (_periodicTaskList)
            {
                var persistentTask = _periodicTaskList.FirstOrDefault(p => p.MainTask == task);
                if (persistentTask != null)
                {
                    persistentTask.Rate = rate;
                    persistentTask.RemainingRepetitions = reps;
                }
            }

            _unscheduledEvent.Set();
        }

        public void SetScheduleState(IAsyncTask task, bool isEnabled)
        {
            lock (_periodicTaskList)
            {
                var persistentTask = _periodicTaskList.FirstOrDefault(p => p.MainTask == task);
                if (persistentTask != null)
                    persistentTask.IsEnabled = isEnabled;
            }

            _unscheduledEvent.Set();
        }

        /// <summary>
        /// Returns false both for a disabled schedule and for a task that is not scheduled.
        /// </summary>
        public bool GetIsScheduleEnabled(IAsyncTask task)
        {
            lock (_periodicTaskList)
            {
                var periodicTask = _periodicTaskList.FirstOrDefault(p => p.MainTask == task);
                if (periodicTask != null)
                    return periodicTask.IsEnabled;
            }

            return false;
        }

        /// <summary>
        /// Stops the scheduling thread first, then passes only the remaining time to the base so
        /// the two waits share DisposeTimeout; e.g. 5000 ms with a 1200 ms join leaves 3800 ms for
        /// the worker. The finally block runs base disposal even if the join throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            var timeout = DisposeTimeout;
            try
            {
                _shutdown = true;
                if (disposing)
                {
                    var disposeTimer = new Stopwatch();
                    disposeTimer.Start();

                    _unscheduledEvent.Set();    // Called to close out the background thread
                    _schedulingThread.Join(timeout);
                    _unscheduledEvent.Dispose();

                    timeout = Math.Max(0, timeout - (int)disposeTimer.ElapsedMilliseconds);
                }
            }
            finally
            {
                DisposeTimeout = timeout;
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Each pass works on a copy of the list, so enqueueing and callbacks run without the lock
        /// held. While scheduling is disabled the timers are stopped rather than reset, so paused
        /// time does not count toward the next run, and the wait of -1 lasts until the event is
        /// signaled.
        /// </summary>
        private void RunSchedules()
        {
            var nextScheduleTime = 1;
            while (!_shutdown)
            {
                PeriodicTask[] taskList;
                lock (_periodicTaskList)
                {
                    taskList = _periodicTaskList.ToArray();
                }

                if (_periodicSchedulingEnabled)
                {
                    CheckTaskSchedules(taskList);
                    HandleCompletedTasks(taskList);

                    nextScheduleTime = GetNextScheduleTime(taskList);
                }
                else
                {
                    foreach (var periodicTask in taskList)
                    {
                        if (periodicTask.PeriodTimer.IsRunning)
                            periodicTask.PeriodTimer.Stop();
                    }

                    nextScheduleTime = -1;
                }

                if (nextScheduleTime != -1 && nextScheduleTime < 0)
                    nextScheduleTime = 0;

                _unscheduledEvent.WaitOne(nextScheduleTime);
            }
        }

        /// <summary>
        /// When a task is due, the overshoot is stored in PeriodOffset before the timer restarts,
        /// so runs stay on the rate: with a 1000 ms rate found due at 1003 ms, TimeTillNextRun is
        /// -3 ms, the offset becomes 3 ms and the next run is due after 997 ms. Without overlap, a
        /// run still queued makes this period be skipped with no repetition used.
        /// </summary>
        private void CheckTaskSchedules(IEnumerable<PeriodicTask> taskList)
        {
            foreach (PeriodicTask persistentTask in taskList)
            {
                if (!persistentTask.PeriodTimer.IsRunning && persistentTask.IsEnabled)
                    persistentTask.PeriodTimer.Start();
                else if (!persistentTask.IsEnabled)
                    persistentTask.PeriodTimer.Stop();

                if (persistentTask.IsReadyToRun)
                {
                    persistentTask.PeriodOffset = -persistentTask.TimeTillNextRun;    // Make sure that the carryover time gets filled in
                    persistentTask.PeriodTimer.Restart();

                    if (persistentTask.OverlapAllowed || !persistentTask.IsQueued)
                    {
                        persistentTask.IsQueued = true;
                        EnqueueTask(persistentTask);

                        if (persistentTask.RemainingRepetitions > 0)
                            persistentTask.RemainingRepetitions--;
                    }
                }
            }
        }

        /// <summary>
        /// A count of zero ends the schedule: the completion callback is queued as its own task,
        /// which on the default FIFO queue runs after any run already queued, and it receives the
        /// inner task's result. The entry is then removed from the shared list.
        /// </summary>
        private void HandleCompletedTasks(IEnumerable<PeriodicTask> taskList)
        {
            foreach (PeriodicTask persistentTask in taskList)
            {
                if (persistentTask.RemainingRepetitions == 0)
                {
                    if (persistentTask.ScheduleCompleteCallback != null)
                        EnqueueTask(AsyncTask.CreateTask(p => { p.ScheduleCompleteCallback(p.TaskResult); }, persistentTask));

                    persistentTask.PeriodTimer.Stop();
                    lock (_periodicTaskList)
                    {
                        _periodicTaskList.Remove(persistentTask);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from 1 ms, so while scheduling is enabled the loop sleeps at most 1 ms; negative
        /// times count as 0 and large ones are capped at int.MaxValue.
        /// </summary>
        private int GetNextScheduleTime(IEnumerable<PeriodicTask> taskList)
        {
            int nextScheduleTime = 1;
            foreach (PeriodicTask persistentTask in taskList)
            {
                var taskEnqueueTime = Math.Max(0, persistentTask.TimeTillNextRun.TotalMilliseconds);

                if (nextScheduleTime == -1 || taskEnqueueTime < nextScheduleTime)
                    nextScheduleTime = (int)Math.Min(int.MaxValue, taskEnqueueTime);
            }

            return nextScheduleTime;
        }

        #endregion

        /// <summary>
        /// Adapts one schedule to IAsyncTask for the base queue, holding its timing state and
        /// forwarding execution to the inner task.
        /// </summary>
        private class PeriodicTask : IAsyncTask
        {
            #region "Properties"

            public Action<IAsyncTaskResult> ScheduleCompleteCallback { get; private set; }

            /// <summary>
            /// Stopping the stopwatch here pauses the period while disabled without losing the time
            /// already elapsed.
            /// </summary>
            public bool IsEnabled
            {
                get { return _isEnabled; }
                set
                {
                    _isEnabled = value;
                    if (_isEnabled)
                        PeriodTimer.Start();
                    else
                        PeriodTimer.Stop();
                }
            }

            public bool OverlapAllowed { get; private set; }

            /// <summary>
            /// True from enqueue until Execute finishes; checked only when overlap is not allowed.
            /// </summary>
            public bool IsQueued
            {
                get { return _isQueued; }
                set { _isQueued = value; }
            }

            public System.Diagnostics.Stopwatch PeriodTimer { get; private set; }
            public bool IsReadyToRun { get { return TimeTillNextRun.TotalMilliseconds <= 1; } }
            public TimeSpan PeriodOffset { get; set; }
            /// <summary>
            /// Rate minus the time elapsed this period and the carried-over offset; negative when
            /// overdue.
            /// </summary>
            public TimeSpan TimeTillNextRun { get { return Rate - (PeriodTimer.Elapsed + PeriodOffset); } }

            public IAsyncTask MainTask { get; private set; }

            public TimeSpan Rate { get; set; }
            public int RemainingRepetitions { get; set; }

            #endregion


            #region "AsyncTask Processing"

            private Action<IAsyncTaskResult> _errorCallback;
            private bool _isEnabled = true;
            private bool _isQueued = false;

            public PeriodicTask(IAsyncTask task, TimeSpan rate, int reps = -1, Action<IAsyncTaskResult> scheduleCompleteCallback = null, Action<IAsyncTaskResult> errorCallback = null, bool allowScheduleOverlap = true, bool runImmediately = true)
            {
                if (task == null)
                    throw new ArgumentNullException(nameof(task));

                MainTask = task;
                Rate = rate;
                RemainingRepetitions = reps;
                ScheduleCompleteCallback = scheduleCompleteCallback;
                _errorCallback = errorCallback;
                OverlapAllowed = allowScheduleOverlap;
                PeriodTimer = new System.Diagnostics.Stopwatch();

                // An offset equal to the rate makes TimeTillNextRun start at zero, so the first
                // check finds the task due.
                PeriodOffset = runImmediately ? rate : TimeSpan.Zero;
            }

            /// <summary>
            /// Runs after every execute, abort or fail. Error callback exceptions are swallowed,
            /// then the inner task is reset to NotStarted so CanExecute admits its next queued run.
            /// </summary>
            private void OnFinalizeTask()
            {
                if (MainTask.TaskResult.Status != AsyncTaskStatus.Successful && _errorCallback != null)
                    try { _errorCallback(MainTask.TaskResult); } catch { }

                MainTask.ResetTask();
            }


            public bool CanExecute()
            {
                return MainTask.CanExecute();
            }

            /// <summary>
            /// IsQueued is cleared only after finalization, so a schedule without overlap is not
            /// enqueued again before the reset has happened.
            /// </summary>
            public void Execute()
            {
                try
                {
                    MainTask.Execute();
                }
                catch (Exception e)
                {
                    MainTask.Fail(e.Message, e);
                }

                OnFinalizeTask();
                IsQueued = false;
            }

            /// <summary>
            /// Called by the base scheduler on disposal or a failed enqueue; the inner task is
            /// reset right after the abort, so it ends in NotStarted.
            /// </summary>
            public void Abort(string reason = null)
            {
                MainTask.Abort(reason);
                OnFinalizeTask();
            }

            public void Fail(string reason = null, Exception ex = null)
            {
                MainTask.Fail(reason, ex);
                OnFinalizeTask();
            }

            public IAsyncTaskResult TaskResult { get { return MainTask.TaskResult; } }

            public void ResetTask()
            {
                MainTask.ResetTask();
            }

            #endregion
        }
    }
}
