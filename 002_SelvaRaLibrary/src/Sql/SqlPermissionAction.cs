/*
 * The three permission statements, each tagged with its SQL keyword text.
 */
namespace SelvaRa.Library.Sql
{
	public enum SqlPermissionAction
	{
		[SqlArgument("REVOKE")]
		REVOKE,
		[SqlArgument("DENY")]
		DENY,
		[SqlArgument("GRANT")]
		GRANT
	}
}
