namespace SelvaRa.Services.DataAccess
{
    /// <summary>
    /// Entity Data Context representing the hvdsdb_archive_view database
    /// </summary>
    internal class HVDSArchiveViewContext : HVDSContext
    {
        /// <summary>
        /// Must match the name GetCatalog maps to hvdsdb_archive_view, a local-instance database.
        /// Pooling is always on for this context.
        /// </summary>
        private static readonly string _name = "HVDSArchiveViewContext";

        /// <summary>
        /// Entity Data Context representation of the hvdsdb_archive_view database 
        /// </summary>
        /// <param name="proxyCreationEnabled">Indicates whether or not the base context has a full entity object proxy or only limited navigation</param>
        /// <param name="autoDetectChangesEnabled">Indicates whether or not the context will automatically detect changes to entity objects</param>
        public HVDSArchiveViewContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true) : base(proxyCreationEnabled, autoDetectChangesEnabled, _name, true) { }
    }
}
