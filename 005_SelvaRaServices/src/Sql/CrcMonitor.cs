using System.Data.Entity;
using SelvaRa.Services.DataAccess;

namespace SelvaRa.Services.Sql
{
    /// <summary>
    /// Resets the block-wise CRC monitor rows (CrcMonitorTable) after the checked tables were changed
    /// outside the monitor, such as by an archive or a restore.
    /// </summary>
    internal static class CrcMonitor
    {
        public enum MonitorResetAction
        {
            /// <summary>
            /// The current pass starts again from its first block: no block is in progress or completed.
            /// </summary>
            RestartCurrent,

            /// <summary>
            /// The current pass counts as finished: every block is completed and stamped now, so a
            /// running monitor does not try to finish it.
            /// </summary>
            FinishCurrent
        }

        /// <summary>
        /// Runs on the context's connection, inside its current transaction when one is open.
        /// </summary>
        public static int ResetCrcMonitorTable(HVDSContext ctx, MonitorResetAction action)
        {
            var sql = action == MonitorResetAction.RestartCurrent
                ? "UPDATE [CrcMonitorTable] SET [InProgress] = 0, [Completed] = 0, [LastUpdated] = NULL"
                : "UPDATE [CrcMonitorTable] SET [InProgress] = 0, [Completed] = [BlockMask], [LastUpdated] = SYSDATETIMEOFFSET()";
            return ctx.Database.ExecuteSqlCommand(sql);
        }
    }
}
