namespace SelvaRa.Objects.Data.Constants
{
    /// <summary>
    /// Import service type enumeration.
    /// Import services represent service objects that are invoked to prepare objects for entity creation.
    /// Import services are typically comprised of classes supporting an interface type that provide a well defined set of functionality.
    /// </summary>
    public enum ImportServiceType
    {
        /// <summary>
        /// Default value for an unset field; an attribute left at None names no import service.
        /// </summary>
        None = 0,

        /// <summary>
        /// Event services serve to process information, such as error objects, prepared by an import service.
        /// </summary>
        Event = 1,

        /// <summary>
        /// Protocol services serve to process protocol and result information to store in the database.
        /// </summary>
        Protocol = 2
    }
}
