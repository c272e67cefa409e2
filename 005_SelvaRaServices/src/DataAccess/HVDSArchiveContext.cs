namespace SelvaRa.Services.DataAccess
{
    /// <summary>
    /// Entity Data Context representing the hvdsdb_archive database
    /// </summary>
    internal class HVDSArchiveContext : HVDSContext
    {
        /// <summary>
        /// Must match the context name GetCatalog uses to pick the hvdsdb_archive catalog, which
        /// runs on the server instance with the server credential.
        /// </summary>
        private static readonly string _name = "HVDSArchiveContext";

        /// <summary>
        /// Entity Data Context representation of the hvdsdb_archive database 
        /// </summary>
        /// <param name="proxyCreationEnabled">Indicates whether or not the base context has a full entity object proxy or only limited navigation</param>
        /// <param name="autoDetectChangesEnabled">Indicates whether or not the context will automatically detect changes to entity objects</param>
        /// <param name="useConnectionPooling">Indicates wether or not the context should use connection pooling</param>
        public HVDSArchiveContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true, bool useConnectionPooling = true) : base(proxyCreationEnabled, autoDetectChangesEnabled, _name, useConnectionPooling) { }
    }
}
