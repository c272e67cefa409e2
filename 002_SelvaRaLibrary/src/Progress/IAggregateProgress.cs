/*
 * Progress that hands out sub-progress reporters, either new or caller-supplied.
 */
using System;

namespace SelvaRa.Library.Progress
{
	public interface IAggregateProgress<T> : INotifiedProgress<T>
	{
		INotifiedProgress<T> StartSubProgress();
		INotifiedProgress<T> StartSubProgress(INotifiedProgress<T> subProgress);
	}
}
