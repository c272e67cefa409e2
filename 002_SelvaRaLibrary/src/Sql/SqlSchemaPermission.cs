/*
 * Schema permissions with single-bit values from 1 to 0x800, so several can be combined in one
 * mask; each carries its SQL keyword text, with spaces where the member name has underscores.
 */
namespace SelvaRa.Library.Sql
{
	public enum SqlSchemaPermission
	{
		[SqlArgument("ALTER")]
		ALTER = 1,
		[SqlArgument("CONTROL")]
		CONTROL = 2,
		[SqlArgument("CREATE SEQUENCE")]
		CREATE_SEQUENCE = 4,
		[SqlArgument("DELETE")]
		DELETE = 8,
		[SqlArgument("EXECUTE")]
		EXECUTE = 0x10,
		[SqlArgument("INSERT")]
		INSERT = 0x20,
		[SqlArgument("REFERENCES")]
		REFERENCES = 0x40,
		[SqlArgument("SELECT")]
		SELECT = 0x80,
		[SqlArgument("TAKE OWNERSHIP")]
		TAKE_OWNERSHIP = 0x100,
		[SqlArgument("UPDATE")]
		UPDATE = 0x200,
		[SqlArgument("VIEW CHANGE TRACKING")]
		VIEW_CHANGE_TRACKING = 0x400,
		[SqlArgument("VIEW DEFINITION")]
		VIEW_DEFINITION = 0x800
	}
}
