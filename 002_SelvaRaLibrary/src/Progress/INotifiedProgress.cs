/*
 * Adds a ProgressUpdated event to the standard IProgress reporting interface.
 */
using System;

namespace SelvaRa.Library.Progress
{
	public interface INotifiedProgress<T> : IProgress<T>
	{
		event EventHandler<EventArgs> ProgressUpdated;
	}
}
