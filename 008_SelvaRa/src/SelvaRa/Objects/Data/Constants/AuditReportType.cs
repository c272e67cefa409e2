/*
 * Audit report kinds; Device is 0 and therefore the default.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum AuditReportType
    {
        Device = 0,
        DataPro2 = 1,
        SelvaRa = 2
    }
}
