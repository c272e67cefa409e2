/*
 * Enumerates page kinds; members are numbered from zero in declaration order, so reordering
 * changes their numeric values.
 */
namespace SelvaRa.ViewModels.Pages
{
    public enum PageType
    {
        SampleResults,
        ProtocolResults,
        Database,
        Errors,
        Settings,
        Users,
        UserRoles,
        Analyzers,
        SecuritySettings,
        AuditTrail,
        About,
        Activations,
        ApplicationPassword,
        AutoImports
    }
}
