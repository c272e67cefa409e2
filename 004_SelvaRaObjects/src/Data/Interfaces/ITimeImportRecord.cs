/*
 * Exposes an optional read-only DateTimeOffset timestamp for a time-stamped import record.
 */
using System;

namespace SelvaRa.Objects.Data.Interfaces
{
	public interface ITimeImportRecord
	{
		DateTimeOffset? TimeStamp { get; }
	}
}
