using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelvaRa.Library.Async
{
	/// <summary>
	/// The last three values are final states.
	/// </summary>
	public enum AsyncTaskStatus
	{
		/// <summary>
		/// Task has not started executing yet.
		/// </summary>
		NotStarted,
		/// <summary>
		/// Task is currently working.
		/// </summary>
		InProgress,
		/// <summary>
		/// Task executed successfully.
		/// </summary>
		Successful,
		/// <summary>
		/// Task failed to complete.
		/// </summary>
		Failed,
		/// <summary>
		/// Task was aborted before it could complete.
		/// </summary>
		Aborted
	}

	/// <summary>
	/// Interface for encapsulating a task. Just implement the CanExecute and Execute methods. 
	/// </summary>
	public interface IAsyncTask
	{
		bool CanExecute();
		void Execute();
		void Abort(string reason = null);
		void Fail(string reason = null, Exception ex = null);
		IAsyncTaskResult TaskResult { get; }
		void ResetTask();
	}

	public interface IAsyncTaskResult
	{
		object AsyncState { get; }
		object TaskParams { get; }
		AsyncTaskStatus Status { get; }
		string StatusDetails { get; }
		Exception StatusException { get; }
		bool IsDone { get; }
		void Abort(string reason = null);
		/// <summary>
		/// A timeout of -1 waits without limit; the result tells whether the task finished in time.
		/// </summary>
		bool Wait(int msTimeout = -1);
		bool WaitAll(IEnumerable<IAsyncTaskResult> tasks, int msTimeout = -1);
	}

	public interface IAsyncTaskResult<out T> : IAsyncTaskResult
	{
		T Result { get; }
	}

	public interface IAsyncTask<out TResult> : IAsyncTask
	{
		new IAsyncTaskResult<TResult> TaskResult { get; }
	}
}
