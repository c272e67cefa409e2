using System;
using System.Collections.Generic;
using System.Threading;
using SelvaRa.Library.Async;
using Xunit;

namespace SelvaRa.Tests.Library
{
    public class AsyncTaskSchedulerTests
    {
        [Fact]
        public void QueuedTasksRunInOrderAndAnAbortedOneNeverRuns()
        {
            var ran = new List<int>();
            using (var gate = new ManualResetEventSlim())
            using (var scheduler = new AsyncTaskScheduler())
            {
                scheduler.Initialize();
                var first = scheduler.EnqueueTask(AsyncTask.CreateTask(() => { gate.Wait(5000); ran.Add(1); }));
                var cancelled = scheduler.EnqueueTask(AsyncTask.CreateTask(() => ran.Add(2)));
                var failing = scheduler.EnqueueTask(AsyncTask.CreateTask<int>(p => { ran.Add(p); throw new InvalidOperationException("boom"); }, 3));
                var last = scheduler.EnqueueTask(AsyncTask.CreateTask(() => ran.Add(4)));

                cancelled.Abort("cancelled");
                Assert.True(cancelled.Wait(0));
                gate.Set();
                Assert.True(last.Wait(5000));

                Assert.Equal(new[] { 1, 3, 4 }, ran);
                Assert.Equal(AsyncTaskStatus.Successful, first.Status);
                Assert.Equal(AsyncTaskStatus.Aborted, cancelled.Status);
                Assert.Equal("cancelled", cancelled.StatusDetails);
                Assert.Equal(AsyncTaskStatus.Failed, failing.Status);
                Assert.Equal("boom", failing.StatusException.Message);
                Assert.Equal(AsyncTaskStatus.Successful, last.Status);
            }
        }

        [Fact]
        public void EnqueueNeedsInitializeAndIsRefusedAfterDispose()
        {
            var scheduler = new AsyncTaskScheduler();
            Assert.Throws<InvalidOperationException>(() => scheduler.EnqueueTask(AsyncTask.CreateTask(() => { })));
            scheduler.Initialize();
            scheduler.Dispose();
            Assert.Throws<ObjectDisposedException>(() => scheduler.EnqueueTask(AsyncTask.CreateTask(() => { })));
        }

        [Fact]
        public void DisposeAbortsTheTasksStillQueued()
        {
            using (var started = new ManualResetEventSlim())
            using (var gate = new ManualResetEventSlim())
            {
                var scheduler = new AsyncTaskScheduler { DisposeTimeout = 0 };
                scheduler.Initialize();
                scheduler.EnqueueTask(AsyncTask.CreateTask(() => { started.Set(); gate.Wait(5000); }));
                var queued = scheduler.EnqueueTask(AsyncTask.CreateTask(() => { }));
                Assert.True(started.Wait(5000));

                scheduler.Dispose();
                gate.Set();
                Assert.True(queued.Wait(5000));
                Assert.Equal(AsyncTaskStatus.Aborted, queued.Status);
            }
        }
    }
}
