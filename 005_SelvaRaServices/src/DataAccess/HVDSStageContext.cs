using System.Data.Entity;

namespace SelvaRa.Services.DataAccess
{
    /// <summary>
    /// Entity Data Context representing the hvdsdb_stage database
    /// </summary>
    internal class HVDSStageContext : HVDSContext
    {
        /// <summary>
        /// Must match the name GetCatalog maps to hvdsdb_stage, so this context connects to the
        /// local instance with the local credential.
        /// </summary>
        private static readonly string _name = "HVDSStageContext";

        /// <summary>
        /// Entity Data Context representation of the hvdsdb_stage database 
        /// </summary>
        /// <param name="proxyCreationEnabled">Indicates whether or not the base context has a full entity object proxy or only limited navigation</param>
        /// <param name="autoDetectChangesEnabled">Indicates whether or not the context will automatically detect changes to entity objects</param>
        /// <param name="useConnectionPooling">Indicates wether or not the context should use connection pooling</param>
        public HVDSStageContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true, bool useConnectionPooling = true) : base(proxyCreationEnabled, autoDetectChangesEnabled, _name, useConnectionPooling) { }
    }
}
