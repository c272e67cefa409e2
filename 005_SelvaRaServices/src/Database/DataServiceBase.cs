using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.DataAccess;
using System.Diagnostics.CodeAnalysis;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Base service for accessing database data. Used for all primary data services
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:File name must match first type name", Justification = "Needed internals")]
    public class DataServiceBase
    {
        /// <summary>
        /// Chosen once at construction; every context made by this instance uses this source.
        /// </summary>
        protected DataSourceType DataSourceType { get; set; }

        /// <summary>
        /// Internal contructor
        /// </summary>
        /// <param name="sourceType">The source type for these services via <see cref="DataSourceType"/></param>
        internal DataServiceBase(DataSourceType sourceType = DataSourceType.HvdsDb)
        {
            this.DataSourceType = sourceType;
        }

        /// <summary>
        /// Both flags default to on for tracked edits; pass false for read-only queries to skip
        /// proxies and change detection.
        /// </summary>
        internal HVDSContext CreateContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true)
        {
            return DataServiceUtil.CreateHvContext(this.DataSourceType, proxyCreationEnabled, autoDetectChangesEnabled);
        }
    }
}
