/*
 * Precedence kinds numbered 0 to 3, with None as the zero default.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum ProtocolPrecedenceType
    {
        None,
        M9_Result_Data,
        M9_Backup_Or_Achive,
        DP2
    }
}
