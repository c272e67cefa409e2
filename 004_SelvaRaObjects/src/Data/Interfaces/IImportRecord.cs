/*
 * Base import contract: every import record exposes a read-only long ImportKey.
 */
namespace SelvaRa.Objects.Data.Interfaces
{
	public interface IImportRecord
	{
		long ImportKey { get; }
	}
}
