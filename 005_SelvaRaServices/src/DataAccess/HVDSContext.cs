using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Data;
using SelvaRa.Services.Sql;

namespace SelvaRa.Services.DataAccess
{
	/// <summary>
	/// Context for the main database. Each save runs in a transaction, recomputes CRCs on
	/// ICrcRecord entities and updates the security table.
	/// </summary>
	internal class HVDSContext : DbContext
	{
		static HVDSContext()
		{
			// Touching the provider instance makes the EntityFramework.SqlServer assembly
			// referenced and loaded, so the SQL Server provider can be resolved at run time.
			var _ = System.Data.Entity.SqlServer.SqlProviderServices.Instance;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HVDSContext" /> class.
		/// </summary>
		/// <param name="proxyCreationEnabled">if set to <c>true</c> [proxy creation enabled].</param>
		/// <param name="autoDetectChangesEnabled">if set to <c>true</c> [automatic detect changes enabled].</param>
		/// <param name="contextName">Name of the context.</param>
		/// <param name="useConnectionPooling">if set to <c>true</c> [use connection pooling].</param>
		public HVDSContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true, string contextName = "HVDSContext", bool useConnectionPooling = true) : base(DbConnectionUtil.GetEntityConnection(contextName, useConnectionPooling), true)
		{
			Configuration.ProxyCreationEnabled = proxyCreationEnabled;
			Configuration.AutoDetectChangesEnabled = autoDetectChangesEnabled;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HVDSContext"/> class.
		/// </summary>
		/// <param name="existingConnection">The existing connection.</param>
		/// <param name="contextOwnsConnection">if set to <c>true</c> [context owns connection].</param>
		/// <param name="proxyCreationEnabled">if set to <c>true</c> [proxy creation enabled].</param>
		/// <param name="autoDetectChangesEnabled">if set to <c>true</c> [automatic detect changes enabled].</param>
		public HVDSContext(System.Data.Common.DbConnection existingConnection, bool contextOwnsConnection, bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true) : base(existingConnection, contextOwnsConnection)
		{
			Configuration.ProxyCreationEnabled = proxyCreationEnabled;
			Configuration.AutoDetectChangesEnabled = autoDetectChangesEnabled;
		}

		/// <summary>
		/// Saves all changes made in this context to the underlying SQL database.
		/// </summary>
		/// <returns>
		/// The number of objects written to the underlying database.
		/// </returns>
		public override int SaveChanges()
		{
			int saveChanges;

			// Starts a serializable transaction only when the caller has not already opened one.
			// If the caller has, committing is left to the caller.
			if (Database.CurrentTransaction == null)
			{
				using (var dbContextTransaction = Database.BeginTransaction(System.Data.IsolationLevel.Serializable))
				{
					saveChanges = SaveChangesInternal();

					// If SaveChangesInternal throws, Commit is skipped and disposing the
					// transaction rolls back both saves.
					dbContextTransaction.Commit();
				}
			}
			else
			{
				saveChanges = SaveChangesInternal();
			}

			return saveChanges;
		}

		/// <summary>
		/// Saves changes internal. Recalculates the CRCs and sends changed table names to CrcService
		/// </summary>
		/// <returns></returns>
		private int SaveChangesInternal()
		{
			var modifiedTables = new HashSet<Type>();

			// Get entities that have changed
			var entities = ChangeTracker.Entries()
				.Where(p => p.State != EntityState.Unchanged)
				.ToList();

			// Save so we can get the identity values
			var result = 0;
			if (entities.Any())
			{
				// The first save assigns identity keys. The CRC must include them, so it cannot be
				// computed before this save.
				result = base.SaveChanges();

				// Save again so CRC can get correct data
				foreach (var entity in entities)
				{
					if (entity.Entity is ICrcRecord changed)
					{
						// The CRC is computed after the first save, so it includes the new
						// identity values.
						var crc = CrcObjectService.CalculateObjectCrc(changed as ObjectBase);
						changed.Crc = crc;

						// The proxy type is mapped back to the entity type, so the table name sent
						// to the security table matches the entity name.
						modifiedTables.Add(entity.Entity.GetNonProxyType());
					}
				}

				// Explicit detection is needed because automatic change detection may be turned
				// off. Without it the new CRC values would not be written.
				ChangeTracker.DetectChanges();
				result += base.SaveChanges();

				// Handle updates to security table
				if (modifiedTables.Any())
				{
					result += UpdateSecurityTable(modifiedTables);
				}
			}

			return result;
		}

		/// <summary>
		/// Updates the security table based on a list of tables that changed.
		/// </summary>
		/// <param name="modifiedTables">The modified tables.</param>
		/// <returns></returns>
		public int UpdateSecurityTable(IEnumerable<Type> modifiedTables)
		{
			var dbConnection = Database.Connection as SqlConnection;
			var tableNames = modifiedTables.Select(p => p.Name).AsEnumerable();

			var crcService = new CrcService(dbConnection);
			// This needs an open transaction. Called outside SaveChanges with no transaction,
			// CurrentTransaction is null and this line throws.
			var transaction = Database.CurrentTransaction.UnderlyingTransaction as SqlTransaction;

			return crcService.UpdateSecurityTable(tableNames, transaction);
		}

		/// <summary>
		/// This method is called when the model for a derived context has been initialized, but
		///  before the model has been locked down and used to initialize the context.  The default
		/// implementation of this method does nothing, but it can be overridden in a derived class
		/// such that the model can be further configured before it is locked down.
		/// </summary>
		/// <param name="modelBuilder">The builder that defines the model for the context being created.</param>
		/// <remarks>
		/// Typically, this method is called only once when the first instance of a derived context
		///  is created.  The model for that context is then cached and is for all further instances of
		/// the context in the app domain. This caching can be disabled by setting the ModelCaching
		/// property on the given ModelBuidler, but note that this can seriously degrade performance.
		/// More control over caching is provided through use of the DbModelBuilder and DbContextFactory
		/// classes directly.
		/// </remarks>
		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			// The model comes from an EDMX mapping. Reaching code-first model building means the
			// connection string is wrong, so it fails fast here.
			throw new UnintentionalCodeFirstException();
		}

		/// <summary>
		/// Keys the names.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>System.String[].</returns>
		public IEnumerable<string> KeyNames<T>() where T : ObjectBase
		{
			// Returns the names of the key properties of T from the conceptual model.
			return ((IObjectContextAdapter)this).ObjectContext.CreateObjectSet<T>().EntitySet.ElementType.KeyMembers.Select(p => p.Name).ToArray();
		}

		/// <summary>
		/// Columns the specified schema.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>System.String[].</returns>
		public IEnumerable<string> Columns<T>() where T : ObjectBase
		{
			var objectContext = ((IObjectContextAdapter)this).ObjectContext;

			// Get the store entity type whose name matches the CLR type
			var entityType = objectContext.MetadataWorkspace
				.GetItems(DataSpace.SSpace)
				.Where(s => s.BuiltInTypeKind == BuiltInTypeKind.EntityType)
				.Select(s => s as EntityType)
				.Single(m => m.Name == typeof(T).Name);

			return entityType.Properties.Select(p => p.Name);
		}

		public virtual DbSet<Analyzer> Analyzers { get; set; }
		public virtual DbSet<Objects.Data.AnalyzerType> AnalyzerTypes { get; set; }
		public virtual DbSet<Objects.Data.SampleType> SampleTypes { get; set; }
		public virtual DbSet<Objects.Data.ProtocolType> ProtocolTypes { get; set; }
		public virtual DbSet<DataGuardConfig> DataGuardConfigs { get; set; }
		public virtual DbSet<UserPasswordHistory> UserPasswordHistories { get; set; }
		public virtual DbSet<UserRole> UserRoles { get; set; }
		public virtual DbSet<Objects.Data.AppType> AppTypes { get; set; }
		public virtual DbSet<User> Users { get; set; }
		public virtual DbSet<DefaultAppSetting> DefaultAppSettings { get; set; }
		public virtual DbSet<UserAppSetting> UserAppSettings { get; set; }
		public virtual DbSet<LocalPcAppSetting> LocalPcAppSettings { get; set; }
		public virtual DbSet<Location> Locations { get; set; }
		public virtual DbSet<Region> Regions { get; set; }
		public virtual DbSet<Site> Sites { get; set; }
		public virtual DbSet<ProtocolResultSummary> ProtocolResultSummaries { get; set; }
		public virtual DbSet<ProtocolResultSummaryItem> ProtocolResultSummaryItems { get; set; }
		public virtual DbSet<ProtocolResultExt> ProtocolResultExts { get; set; }
		public virtual DbSet<VialResultExt> VialResultExts { get; set; }
		public virtual DbSet<ProtocolVialSet> ProtocolVialSets { get; set; }
		public virtual DbSet<AppAudit> AppAudits { get; set; }
		public virtual DbSet<DeviceAudit> DeviceAudits { get; set; }
		public virtual DbSet<DeviceErrorHistory> DeviceErrorHistories { get; set; }
		public virtual DbSet<ProtocolResult> ProtocolResults { get; set; }
		public virtual DbSet<SampleResult> SampleResults { get; set; }
		public virtual DbSet<DBScriptLog> DBScriptLogs { get; set; }
		public virtual DbSet<DBInfo> DBInfoes { get; set; }
		public virtual DbSet<DatabaseConfig> DatabaseConfigs { get; set; }
		public virtual DbSet<SystemConfig> SystemConfigs { get; set; }
		public virtual DbSet<AppError> AppErrors { get; set; }
		public virtual DbSet<AnalyzerHistory> AnalyzerHistories { get; set; }
		public virtual DbSet<UserAccessLevelItem> UserAccessLevelItems { get; set; }
		public virtual DbSet<Image> Images { get; set; }
		public virtual DbSet<PermissionType> PermissionTypes { get; set; }
		public virtual DbSet<UserRolePermission> UserRolePermissions { get; set; }
		public virtual DbSet<VialResult> VialResults { get; set; }
		public virtual DbSet<SampleResultReport> SampleResultReports { get; set; }
		public virtual DbSet<SampleResultReportItem> SampleResultReportItems { get; set; }
		public virtual DbSet<Signature> Signatures { get; set; }
		public virtual DbSet<AuditTrailReport> AuditTrailReports { get; set; }
		public virtual DbSet<AuditTrailReportItem> AuditTrailReportItems { get; set; }
		public virtual DbSet<CrcMonitorTable> CrcMonitorTables { get; set; }
		public virtual DbSet<CrcTableChecksum> CrcTableChecksums { get; set; }
		public virtual DbSet<DataProcessingStatus> DataProcessingStatuses { get; set; }

		public virtual int DbScriptLogPersist(string scriptName, string updatedBy, string scriptPurpose)
		{
			var scriptNameParameter = scriptName != null ?
				new ObjectParameter("ScriptName", scriptName) :
				new ObjectParameter("ScriptName", typeof(string));

			var updatedByParameter = updatedBy != null ?
				new ObjectParameter("UpdatedBy", updatedBy) :
				new ObjectParameter("UpdatedBy", typeof(string));

			var scriptPurposeParameter = scriptPurpose != null ?
				new ObjectParameter("ScriptPurpose", scriptPurpose) :
				new ObjectParameter("ScriptPurpose", typeof(string));

			// Calls the DbScriptLogPersist function import. A null argument is passed as a typed
			// null parameter, so the parameter is still defined.
			return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("DbScriptLogPersist", scriptNameParameter, updatedByParameter, scriptPurposeParameter);
		}
	}
}
