using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using SelvaRa.Objects.DataPro;
using SelvaRa.Services.Sql;

namespace SelvaRa.Services.DataAccess
{
	/// <summary>
	/// Context for the legacy instrument database. It has no transaction or CRC handling, and its
	/// SaveChanges is the plain DbContext one.
	/// </summary>
	internal class DataProContext : DbContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataProContext" /> class.
		/// </summary>
		/// <param name="proxyCreationEnabled">if set to <c>true</c> [proxy creation enabled].</param>
		/// <param name="autoDetectChangesEnabled">if set to <c>true</c> [automatic detect changes enabled].</param>
		public DataProContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true) : base(DbConnectionUtil.GetEntityConnection("DataProContext", true), true)
		{
			Configuration.ProxyCreationEnabled = proxyCreationEnabled;
			Configuration.AutoDetectChangesEnabled = autoDetectChangesEnabled;
		}

		/// <summary>
		///     This method is called when the model for a derived context has been initialized, but
		///     before the model has been locked down and used to initialize the context.  The default
		///     implementation of this method does nothing, but it can be overridden in a derived class
		///     such that the model can be further configured before it is locked down.
		/// </summary>
		/// <param name="modelBuilder">The builder that defines the model for the context being created.</param>
		/// <remarks>
		///     Typically, this method is called only once when the first instance of a derived context
		///     is created.  The model for that context is then cached and is for all further instances of
		///     the context in the app domain. This caching can be disabled by setting the ModelCaching
		///     property on the given ModelBuidler, but note that this can seriously degrade performance.
		///     More control over caching is provided through use of the DbModelBuilder and DbContextFactory
		///     classes directly.
		/// </remarks>
		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			// Like the main context, the model comes from an EDMX mapping, so code-first model
			// building is refused.
			throw new UnintentionalCodeFirstException();
		}

		/// <summary>
		/// These entity types come from the DataPro namespace. ProtocolType and SampleType are
		/// aliased above so they are not confused with the main-database types of the same names.
		/// </summary>
		public virtual DbSet<ApplicationErrorEvent> ApplicationErrorEvents { get; set; }
		public virtual DbSet<Audit> Audits { get; set; }
		public virtual DbSet<DeviceErrorEvent> DeviceErrorEvents { get; set; }
		public virtual DbSet<ErrorMessage> ErrorMessages { get; set; }
		public virtual DbSet<ErrorSeverityType> ErrorSeverityTypes { get; set; }
		public virtual DbSet<Method> Methods { get; set; }
		public virtual DbSet<Protocol> Protocols { get; set; }
		public virtual DbSet<Objects.DataPro.ProtocolType> ProtocolTypes { get; set; }
		public virtual DbSet<RunProtocol> RunProtocols { get; set; }
		public virtual DbSet<RunStackProtocol> RunStackProtocols { get; set; }
		public virtual DbSet<RunVial> RunVials { get; set; }
		public virtual DbSet<RunVialResult> RunVialResults { get; set; }
		public virtual DbSet<Objects.DataPro.SampleType> SampleTypes { get; set; }
		public virtual DbSet<SavedStackProtocol> SavedStackProtocols { get; set; }
		public virtual DbSet<SchemaChangeLog> SchemaChangeLogs { get; set; }
		public virtual DbSet<Setting> Settings { get; set; }
		public virtual DbSet<Signature> Signatures { get; set; }
		public virtual DbSet<SystemResult> SystemResults { get; set; }
		public virtual DbSet<SystemResultItem> SystemResultItems { get; set; }
		public virtual DbSet<User> Users { get; set; }
		public virtual DbSet<UserLevel> UserLevels { get; set; }
		public virtual DbSet<UserLevelRole> UserLevelRoles { get; set; }
		public virtual DbSet<UserOldPassword> UserOldPasswords { get; set; }
		public virtual DbSet<UserRole> UserRoles { get; set; }
		public virtual DbSet<Vial> Vials { get; set; }
		public virtual DbSet<VialSizeType> VialSizeTypes { get; set; }
	}
}
