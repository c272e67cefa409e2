/*
 * Defines SQL permission actions and schema permissions, each member tagged in a SqlArgument
 * attribute with the SQL keyword text it stands for.
 */
namespace SelvaRa.Library.Sql
{
    /// <summary>
    ///     SQL permission actions.
    /// </summary>
    public enum SqlPermissionAction
    {
        [SqlArgument("REVOKE")]
        REVOKE,

        [SqlArgument("DENY")]
        DENY,

        [SqlArgument("GRANT")] 
        GRANT
    }

    /// <summary>
    ///     SQL schema permissions.
    /// </summary>
    public enum SqlSchemaPermission
    {
        /// <summary>
        /// Each permission takes its own bit, from 1 &lt;&lt; 0 to 1 &lt;&lt; 11, so several can be
        /// OR-combined, e.g. SELECT | INSERT = 128 + 32 = 160.
        /// </summary>
        [SqlArgument("ALTER")]
        ALTER = 1 << 0,

        [SqlArgument("CONTROL")]
        CONTROL = 1 << 1,

        /// <summary>
        /// The keyword text may contain spaces where the member name uses underscores, so the
        /// attribute, not the name, gives the SQL form.
        /// </summary>
        [SqlArgument("CREATE SEQUENCE")]
        CREATE_SEQUENCE = 1 << 2,

        [SqlArgument("DELETE")]
        DELETE = 1 << 3,

        [SqlArgument("EXECUTE")]
        EXECUTE = 1 << 4,

        [SqlArgument("INSERT")]
        INSERT = 1 << 5,

        [SqlArgument("REFERENCES")]
        REFERENCES = 1 << 6,

        [SqlArgument("SELECT")]
        SELECT = 1 << 7,

        [SqlArgument("TAKE OWNERSHIP")]
        TAKE_OWNERSHIP = 1 << 8,

        [SqlArgument("UPDATE")]
        UPDATE = 1 << 9,

        [SqlArgument("VIEW CHANGE TRACKING")]
        VIEW_CHANGE_TRACKING = 1 << 10,

        [SqlArgument("VIEW DEFINITION")]
        VIEW_DEFINITION = 1 << 11
    }
}
