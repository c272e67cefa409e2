/*
 * Computes, stores and checks 16-bit CRCs for database rows, plus one aggregate per table kept in
 * the single row of a CrcTableChecksum table. A row's CRC covers its non-key, non-Crc columns in
 * name order, serialized by WriteValueToCrcBuffer and hashed by Crc16_CCITT. The aggregate is the
 * SQL expression in TableChecksumLogic. Writing runs PopulateDatabaseCrcs, then UpdateTableCrcs
 * per table, then UpdateSecurityTable, inside one transaction. Reading starts at
 * VerifySecurityTable and scans rows when asked to or when an aggregate mismatches. Every method
 * shares one SqlConnection and a lazily cached schema list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.CompilerServices;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Logging;

namespace SelvaRa.Services.Sql
{
	internal class CrcService
	{
		/// <summary>
		/// Per-table aggregate: the sum of all row CRCs plus their integer average, with a null Crc
		/// read as 0 and an empty table giving 0. For Crc values 10, 20 and 30 it is 60 + 20 = 80.
		/// {0} is the table name, and the same text is used both when storing and when comparing,
		/// so the two sides must stay identical.
		/// </summary>
		public const string TableChecksumLogic = "ISNULL((SELECT (SUM(CAST(ISNULL([Crc], 0) AS BIGINT)) + AVG(CAST(ISNULL([Crc], 0) AS BIGINT))) FROM [{0}]), 0)";
		private SqlConnection _connection;
		/// <summary>
		/// Schema of every user table, fetched on first need and reused for the life of this
		/// instance, so tables or columns added later are not seen.
		/// </summary>
		private IEnumerable<SqlTableSchema> _dbSchema;

		public CrcService(SqlConnection connection)
		{
			this._connection = connection;
		}

		#region SQL Management

		/// <summary>
		/// Every command runs on the shared connection; while a transaction is open on it, commands
		/// must carry that transaction, which is why the writing path passes it through.
		/// </summary>
		private SqlCommand CreateCommand(string sql, SqlTransaction transaction = null)
		{
			return new SqlCommand(sql, this._connection, transaction);
		}

		#endregion
		#region Reading

		/// <summary>
		/// Checks all table Crcs
		/// </summary>
		public VerifyCrcResult VerifyTables()
		{
			// Only the checksum table and the table aggregates are checked here; rows are read
			// only when an aggregate mismatches.
			this._dbSchema = this._dbSchema ?? this.FetchDbSchema();
			VerifyCrcResult result = this.VerifySecurityTable(this._dbSchema);

			return result;
		}

		/// <summary>
		/// Checks all table Crcs and all rows for tables with CrcData
		/// </summary>
		public VerifyCrcResult VerifyTablesAndRows()
		{
			this._dbSchema = this._dbSchema ?? this.FetchDbSchema();
			VerifyCrcResult result = this.VerifySecurityTable(this._dbSchema);
			// Row scans run only when the checksum table passes and stop at the first table
			// reporting a bad row; tables without a primary key or Crc column pass without being
			// read.
			if (result.IsValid)
			{
				foreach (var tableSchema in this._dbSchema)
				{
					result = this.VerifyTableData(tableSchema);
					
					if (!result.IsValid)
					{
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Checks the CrcData for the specified table
		/// </summary>
		public VerifyCrcResult VerifyRows(string tableName, long offset = 0, long maxRows = long.MaxValue, ushort batchSize = 5000)
		{
			this._dbSchema = this._dbSchema ?? this.FetchDbSchema();
			SqlTableSchema tableSchema = this.FindTableSchema(this._dbSchema, tableName);
			// Name matching is case-insensitive; an unknown name throws instead of returning a
			// result.
			if (tableSchema == null) { throw new ArgumentException($"Specified table '{tableName}' does not exist."); }

			return this.VerifyTableData(tableSchema, offset, maxRows,batchSize);
		}

		/// <summary>
		/// Reads the table page by page in primary-key order and returns a failure carrying the
		/// first row whose stored CRC disagrees.
		/// </summary>
		private VerifyCrcResult VerifyTableData(SqlTableSchema tableSchema, long offset = 0, long maxRows = long.MaxValue, ushort batchSize = 5000)
		{
			string tableName = tableSchema.TableName;
			SqlColumnSchema primaryKey = (from p in tableSchema.Columns where p.IsPrimaryKey select p).FirstOrDefault();
			SqlColumnSchema crcColumn = this.FindCrcColumn(tableSchema);

			if (primaryKey != null && crcColumn != null)
			{
				IEnumerable<SqlColumnSchema> includedColumns = this.FindColumnsToIncludeInCrc(tableSchema);
				long rowCount = (int)CreateCommand($"SELECT COUNT(*) FROM [{tableName}];").ExecuteScalar();
				// Clamps the end to the row count. With 12000 rows, offset 0 and the default
				// maxRows, stopOffset is 12000 and pages of 5000, 5000 and 2000 rows are read. An
				// offset past the end gives a stop below the offset, so the loop never runs.
				long stopOffset = offset + Math.Min(rowCount - offset, maxRows);
				batchSize = (ushort)(Math.Min(Math.Max(0, stopOffset - offset), batchSize));

				// Doubled braces survive interpolation, so string.Format can fill in the offset
				// and page size on each pass.
				string query = $"SELECT * FROM [{tableName}] ORDER BY [{primaryKey.Name}] OFFSET {{0}} ROWS FETCH NEXT {{1}} ROWS ONLY;";
				SqlCommand cmd = CreateCommand(query);
				while (offset < stopOffset)
				{
					cmd.CommandText = string.Format(query, offset, batchSize);
					using (SqlDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							if (!this.VerifyDbCrc(includedColumns, crcColumn, reader))
							{
								Log.Info($"Invalid record found in '{tableName}' table.");
								// Keys are int or bigint, so the key is read as a long.
								long failedId = primaryKey != null ? Convert.ToInt64(reader.GetValue(primaryKey.GetOridinal(reader))) : -1;
								// Scanning stops here, and the key of the failing row is returned
								// with the table name.
								return new VerifyCrcResult(tableName, failedId);
							}
						}
					}

					offset += batchSize;
					// Shrinks the last page to the rows left before stopOffset and drops it to 0
					// once the end is reached.
					batchSize = (ushort)(Math.Min(Math.Max(0, stopOffset - offset), batchSize));
				}
			}
			return VerifyCrcResult.ValidResult;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private SqlTableSchema FindTableSchema(IEnumerable<SqlTableSchema> dbSchema, string tableName)
		{
			return (from p in dbSchema where p.TableName.Equals(tableName, StringComparison.OrdinalIgnoreCase) select p).FirstOrDefault();
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private IEnumerable<SqlTableSchema> FindTablesWithCrc(IEnumerable<SqlTableSchema> dbSchema)
		{
			const string crcColumnName = "Crc";

			// Tables are picked by having a Crc column alone; no primary key is required here.
			return (from p in dbSchema
					where p.Columns.Any(c => c.Name.Equals(crcColumnName, StringComparison.OrdinalIgnoreCase))
					select p);
		}


		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private SqlColumnSchema FindCrcColumn(SqlTableSchema schema)
		{
			return (from p in schema.Columns where p.Name.Equals("Crc", StringComparison.OrdinalIgnoreCase) select p).FirstOrDefault();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private IEnumerable<SqlColumnSchema> FindColumnsToIncludeInCrc(SqlTableSchema schema)
		{
			const string crcColumnName = "Crc";

			// Excludes the key and the Crc column itself. Sorting names case-insensitively makes
			// the byte order fed to the CRC independent of the column order in the table, so
			// computing and checking always agree.
			return (from p in schema.Columns where !p.IsPrimaryKey && !p.Name.Equals(crcColumnName, StringComparison.OrdinalIgnoreCase)
					select p).OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase);

		}
		/// <summary>
		/// Runs three checks on the CrcTableChecksum table, each only if the previous one passed: a
		/// recorded earlier failure, the row's own CRC with exactly one row present, and each
		/// table's stored aggregate against the live one. Without such a table the result is valid.
		/// </summary>
		private VerifyCrcResult VerifySecurityTable(IEnumerable<SqlTableSchema> dbSchema)
		{
			VerifyCrcResult result = VerifyCrcResult.ValidResult;
			
			const string securityTableName = "CrcTableChecksum";

			SqlTableSchema tableSchema = this.FindTableSchema(dbSchema, securityTableName);
			if (tableSchema != null)
			{
				using (SqlDataReader reader = this.CreateCommand($"SELECT [CrcFailureTable], [CrcFailureRow] FROM [{securityTableName}]").ExecuteReader())
				{
					if (reader.Read())
					{
						string failedTable = reader.IsDBNull(0) ? (string)null : reader.GetString(0);
						// A non-null table or row in these columns marks a failure recorded
						// earlier; it is returned as is, without checking again.
						long? failedRow = reader.IsDBNull(1) ? new Int64?() : reader.GetInt64(1);
						if (failedRow.HasValue || failedTable != null)
						{
							Log.Info($"Security check found previous CRC failure. Table: {failedTable} Row: {failedRow?.ToString() ?? string.Empty}");
							result = new VerifyCrcResult(failedTable, failedRow);
						}
					}
				}
				if (result.IsValid)
				{
					SqlColumnSchema crcColumn = this.FindCrcColumn(tableSchema);
					IEnumerable<SqlColumnSchema> includedColumns = this.FindColumnsToIncludeInCrc(tableSchema);

					using (SqlDataReader reader = this.CreateCommand($"SELECT * FROM [{tableSchema.TableName}]").ExecuteReader())
					{
						// The table must hold exactly one row with a valid CRC; no row, a bad CRC
						// or a second row all report a failure against the checksum table itself.
						if (!reader.Read())
						{
							Log.Info("Security check table record is missing.");
							result = new VerifyCrcResult(securityTableName);
						}
						else if (!this.VerifyDbCrc(includedColumns, crcColumn, reader))
						{
							Log.Info("Security check table has invalid CRC.");
							result = new VerifyCrcResult(securityTableName);
						}
						else if (reader.Read())
						{
							Log.Info("Multiple rows found in the security check table.");
							result = new VerifyCrcResult(securityTableName);
						}
					}
				}
				if (result.IsValid)
				{
					// Each other table with a Crc column has a column of the same name in the
					// checksum row, which holds that table's aggregate.
					List<string> tables = this.FindTablesWithCrc(dbSchema).Select(p => p.TableName).ToList();
					tables.Remove(securityTableName);

					string sql = $"SELECT COUNT(*) FROM [{securityTableName}] WHERE ";
					List<string> changes = new List<string>();
					foreach(string table in tables)
					{
						changes.Add($"[{table}] = {string.Format(TableChecksumLogic, table)}");
					}
					sql += string.Join(" AND ", changes.ToArray());
					// One query compares every aggregate at once; a count of 1 means the single
					// row matched every table.
					if (!(this.CreateCommand(sql).ExecuteScalar() is int count && count == 1))
					{
						Log.Info("Security check found invalid table CRC.");
						foreach (string table in tables)
						{
							// After a mismatch each table is checked alone to find the first one
							// whose aggregate differs.
							string sql2 = $"SELECT IIF([{table}] = {string.Format(TableChecksumLogic, table)}, 1, 0) FROM [{securityTableName}]";
							if (this.CreateCommand(sql2).ExecuteScalar() is int fail && fail == 0)
							{
								// A bad row is reported with its key; if every row passes, the
								// table is still reported as failed, without a row, because its
								// aggregate did not match.
								result = this.VerifyRows(table);
								if (!result.IsValid)
								{
									break;
								}
								result = new VerifyCrcResult(table);
								break;
							}
						}
					}
				}
			}
			return result;
		}
		#endregion
		#region Writing

		/// <summary>
		/// Updates the table crcs for all tables with CrcData
		/// </summary>
		public void PopulateDatabaseCrcs(string catalog)
		{
			// Doubling ] keeps the catalog name inside the bracketed identifier; a null catalog
			// stays null.
			string safeCatalog = catalog?.Replace("]", "]]");
			if (!AppRoleUtility.AppRoleEnabled)
			{
				// Unless an application role is in use, the database switches to single-user mode,
				// rolling back other sessions, for the length of the rewrite.
				this.CreateCommand($"ALTER DATABASE [{safeCatalog}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE").ExecuteNonQuery();
			}
			try
			{
				this._dbSchema = this._dbSchema ?? this.FetchDbSchema();
				// All row updates and the checksum-table update commit together or roll back
				// together.
				using (var sqlTransaction = this._connection.BeginTransaction())
				{
					try
					{
						List<string> modifiedTables = new List<string>();
						foreach (var tableSchema in this._dbSchema)
						{
							// Tables without a primary key or Crc column return false; only tables
							// where at least one row changed get their aggregate refreshed.
							if (this.UpdateTableCrcs(tableSchema,0, long.MaxValue, 5000,sqlTransaction))
							{
								modifiedTables.Add(tableSchema.TableName);
							}
						}
						this.UpdateSecurityTable(modifiedTables, sqlTransaction);
						sqlTransaction.Commit();
					}
					catch (Exception)
					{
						sqlTransaction.Rollback();
						throw;
					}
				}
			}
			finally
			{
				if (!AppRoleUtility.AppRoleEnabled)
				{
					// Runs even when the update failed, so the database does not stay in
					// single-user mode.
					this.CreateCommand($"ALTER DATABASE [{safeCatalog}] SET MULTI_USER").ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Serializes the given columns of the current row into memory in list order and returns
		/// the 16-bit CRC of those bytes.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private ushort CalculateDbCrc(IEnumerable<SqlColumnSchema> columns, SqlDataReader reader)
		{
			ushort crc = 0xFFFF;
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				foreach (var column in columns)
				{
					var val = reader.GetValue(column.GetOridinal(reader));
					CrcService.WriteValueToCrcBuffer(writer, val);
				}
				// Rewinds so the CRC covers everything just written, starting at the first byte.
				stream.Position = 0;
				crc = Crc16_CCITT.CalculateFileCrc(stream);
			}

			return crc;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private bool VerifyDbCrc(IEnumerable<SqlColumnSchema> columns, SqlColumnSchema crcColumn, SqlDataReader reader)
		{
			bool result = true;
			if (crcColumn != null)
			{
				// A table with no Crc column counts as valid, while a null stored Crc counts as
				// invalid.
				int crcOridinal = crcColumn.GetOridinal(reader);
				if (!reader.IsDBNull(crcOridinal))
				{
					// The stored int is cut to 16 bits before it is compared with the computed
					// value.
					var definedCrc = (ushort)reader.GetInt32(crcOridinal);

					int myCrc = this.CalculateDbCrc(columns, reader);
					result = definedCrc == myCrc;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Updates the CrcData for a table
		/// </summary>
		private bool UpdateTableCrcs(SqlTableSchema tableSchema, long offset = 0, long maxRows = long.MaxValue, ushort batchSize = 5000, SqlTransaction transaction = null)
		{
			// Returns true when at least one row's Crc was written; rows whose stored value
			// already matches are left alone.
			bool wasUpdated = false;
			string tableName = tableSchema.TableName;
			SqlColumnSchema primaryKey = (from p in tableSchema.Columns where p.IsPrimaryKey select p).FirstOrDefault();
			SqlColumnSchema crcColumn = this.FindCrcColumn(tableSchema);

			if (primaryKey != null && crcColumn != null)
			{
				IEnumerable<SqlColumnSchema> includedColumns = this.FindColumnsToIncludeInCrc(tableSchema);
				long rowCount = (int)CreateCommand($"SELECT COUNT(*) FROM [{tableName}];", transaction).ExecuteScalar();
				long stopOffset = offset + Math.Min(rowCount - offset, (long)maxRows);

				string query = $"SELECT * FROM [{tableName}] ORDER BY [{primaryKey.Name}] OFFSET {{0}} ROWS FETCH NEXT {{1}} ROWS ONLY;";
				SqlCommand cmd = CreateCommand(query, transaction);
				while (offset < stopOffset)
				{
					List<string> sqlUpdateSet = new List<string>();
					// The first page uses batchSize as given; later pages shrink to the rows left
					// before stopOffset.
					cmd.CommandText = string.Format(query, offset, batchSize);
					using (SqlDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							int oridinal = primaryKey.GetOridinal(reader);
							var id = reader.GetValue(oridinal);
							ushort crc = CalculateDbCrc(includedColumns, reader);

							bool update = true;
							oridinal = crcColumn.GetOridinal(reader);
							if (!reader.IsDBNull(oridinal))
							{
								update = (ushort)reader.GetInt32(oridinal) != crc;
							}
							if (update)
							{
								string sql = $"UPDATE [{tableName}] SET [{crcColumn.Name}] = {crc} WHERE [{primaryKey.Name}] = {id};";
								sqlUpdateSet.Add(sql);
							}
						}
					}
					// A page's updates are collected while its reader is open and sent as one
					// batch after the reader closes, since the connection cannot run them while
					// the reader is active.
					if (sqlUpdateSet.Any())
					{
						string sql = string.Join("\n", sqlUpdateSet.ToArray());
						CreateCommand(sql, transaction).ExecuteNonQuery();
						wasUpdated = true;
					}


					offset += batchSize;
					batchSize = (ushort)(Math.Min(Math.Max(0, stopOffset - offset), batchSize));
				}
			}
			return wasUpdated;
		}
		
		/// <summary>
		/// Keeps the single checksum row current: it creates the row if the table is empty, stores
		/// fresh aggregates for the given tables, then refreshes the row's own CRC. Returns 1 only
		/// when that CRC changed, else 0.
		/// </summary>
		public int UpdateSecurityTable(IEnumerable<string> modifiedTables, SqlTransaction transaction = null)
		{
			Type tableType = typeof(SelvaRa.Objects.Data.CrcTableChecksum);
			string securityTableName = "CrcTableChecksum";

			string sql = string.Empty;
			const string crcColumn = "Crc";

			// Initialize the security table
			int updated = 0;
			int? rows = this.CreateCommand($"SELECT COUNT(*) FROM [{securityTableName}]", transaction).ExecuteScalar() as int?;
			// An empty table gets one row with key 1; every other column comes from a default
			// CrcTableChecksum, with nulls sent as DBNull.
			if (rows == 0)
			{
				IEnumerable<string> tableColumns = SelvaRa.Objects.Data.TableMapping.TableColumns[tableType];
				var record = new SelvaRa.Objects.Data.CrcTableChecksum { CrcTableChecksumId = 1 };
				var columns = string.Join(", ", tableColumns.Select(p => $"[{p}]").ToArray());
				var parameters = string.Join(", ", tableColumns.Select(column => $"@{column}").ToArray());
				SqlCommand insertCommand = CreateCommand($"INSERT INTO [{securityTableName}] ({columns}) VALUES ({parameters});", transaction);
				foreach (string column in tableColumns)
				{
					object value = tableType.GetProperty(column).GetValue(record, null) ?? DBNull.Value;
					insertCommand.Parameters.AddWithValue($"@{column}", value);
				}
				insertCommand.ExecuteNonQuery();
			}

			// The checksum table is never written into its own row.
			IEnumerable<string> updateTables = modifiedTables.Except(new List<string>() { securityTableName });
			if (updateTables.Any())
			{
				this._dbSchema = this._dbSchema ?? this.FetchDbSchema(transaction);
				foreach (string tableName in updateTables)
				{
					// These name comparisons are case-sensitive, so tables without a column named
					// exactly Crc are skipped; First throws for a name missing from the cached
					// schema.
					if (!this._dbSchema.First(p => p.TableName == tableName).Columns.Any(p => p.Name == crcColumn)) { continue; }
					string recordChecksumSql = $"(SELECT {string.Format(TableChecksumLogic, tableName)})";
					sql += $"UPDATE [{securityTableName}] SET [{tableName}] = {recordChecksumSql};\n";
				}
			}

			if (!string.IsNullOrEmpty(sql))
			{
				this.CreateCommand(sql, transaction).ExecuteNonQuery();

				// The aggregates just written are covered by the row's own CRC, so it is
				// recomputed afterwards, using the column list in TableMapping rather than the
				// database schema.
				SqlTableSchema tableSchema = this.GetDummySecuirtyTableSchema();
				if (this.UpdateTableCrcs(tableSchema, 0, long.MaxValue, 5000, transaction))
				{
					updated = 1;
				}
			}
			return updated;
		}

		#endregion
		#region SQL Schema Fetching

		/// <summary>
		/// Reads user table names (xtype 'U') and closes that reader before the per-table queries
		/// run on the same connection.
		/// </summary>
		private IEnumerable<SqlTableSchema> FetchDbSchema(SqlTransaction transaction = null)
		{

			List<string> tables = new List<string>();
			using (SqlDataReader r = this.CreateCommand("SELECT name FROM sysobjects WHERE xtype = 'U'", transaction).ExecuteReader())
			{
				while (r.Read())
				{
					string tableName = r.GetString(0);
					tables.Add(tableName);
				}
			}

			List<SqlTableSchema> tableSchemas = new List<SqlTableSchema>();

			foreach (string tableName in tables)
			{
				SqlTableSchema tableSchema = this.FetchTableSchema(tableName, transaction);
				tableSchemas.Add(tableSchema);
			}
			return tableSchemas;
		}

		private SqlTableSchema FetchTableSchema(string tableName, SqlTransaction transaction = null)
		{
			SqlTableSchema tableSchema = new SqlTableSchema(tableName);
			List<string> primaryKeys = new List<string>();
			// Primary-key column names come from INFORMATION_SCHEMA. A composite key flags several
			// columns, while callers order and identify rows by the first flagged one.
			string primaryKeysSql = @"SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE 
 WHERE OBJECTPROPERTY(OBJECT_ID(CONSTRAINT_NAME), 'IsPrimaryKey') = 1 
 AND TABLE_NAME = @tableName";
			SqlCommand primaryKeysCommand = this.CreateCommand(primaryKeysSql, transaction);
			primaryKeysCommand.Parameters.AddWithValue("@tableName", tableName);
			using (SqlDataReader r = primaryKeysCommand.ExecuteReader())
			{
				while (r.Read())
				{
					primaryKeys.Add(r.GetString(0));
				}
			}
			// SchemaOnly with TOP 0 returns column names and .NET types without reading any data.
			using (SqlDataReader r = this.CreateCommand($"SELECT TOP 0 * FROM [{tableName}]", transaction).ExecuteReader(CommandBehavior.SchemaOnly))
			{
				for (int i = 0; i < r.FieldCount; i++)
				{
					string columnName = r.GetName(i);
					bool isPrimaryKey = primaryKeys.Any(p => p.Equals(columnName, StringComparison.OrdinalIgnoreCase));
					tableSchema.Columns.Add(new SqlColumnSchema(columnName, r.GetFieldType(i), isPrimaryKey));
				}
			}
			return tableSchema;
		}

		/// <summary>
		/// Builds the checksum table's schema from TableMapping; the object column type is never
		/// read, since callers use only names and the key flag.
		/// </summary>
		private SqlTableSchema GetDummySecuirtyTableSchema()
		{
			Type tableType = typeof(SelvaRa.Objects.Data.CrcTableChecksum);
			var columns = SelvaRa.Objects.Data.TableMapping.TableColumns[tableType];
			var keys = SelvaRa.Objects.Data.TableMapping.TableKeys[tableType];
			SqlTableSchema securityTableSchema = new SqlTableSchema(tableType.Name, columns.Select(columnName => new SqlColumnSchema(columnName, typeof(object), keys.Contains(columnName))).ToList());
			return securityTableSchema;
		}
		#endregion

		#region Private Helpers

		/// <summary>
		/// Table name with its columns; Columns is never null and is an empty list when none are
		/// given.
		/// </summary>
		private class SqlTableSchema
		{
			public SqlTableSchema(string tableName, List<SqlColumnSchema> columns = null)
			{
				this.TableName = tableName;
				this.Columns = columns ?? new List<SqlColumnSchema>();
			}
			public string TableName { get; set; }
			public List<SqlColumnSchema> Columns { get; }

			public override string ToString()
			{
				return this.TableName;
			}
		}
		private class SqlColumnSchema
		{
			public SqlColumnSchema(string columnName, Type columnDataType, bool isPrimaryKey)
			{
				this.Name = columnName;
				this.DataType = columnDataType;
				this.IsPrimaryKey = isPrimaryKey;
			}
			public string Name { get; }
			public Type DataType { get; }
			public bool IsPrimaryKey { get; }
			public override string ToString()
			{
				return this.Name + (this.IsPrimaryKey ? " (PK)" : string.Empty);
			}

			/// <summary>
			/// Resolves the column position by name on each call, so one schema works with any
			/// reader over the table.
			/// </summary>
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			public int GetOridinal(SqlDataReader reader)
			{
				return reader.GetOrdinal(this.Name);
			}
		}

		/// <summary>
		/// Outcome of a check: ValidResult on success, otherwise the failing table and, when known,
		/// the row key.
		/// </summary>
		public class VerifyCrcResult
		{
			private VerifyCrcResult() { this.IsValid = true; }
			public VerifyCrcResult(string failedTable, long? failedRecord = null)
			{
				this.IsValid = false;
				this.FailedTable = failedTable;
				this.FailedId = failedRecord;
			}
			public static readonly VerifyCrcResult ValidResult = new VerifyCrcResult();
			public bool IsValid { get; }
			public string FailedTable { get; }
			public long? FailedId { get; }
		}

		/// <summary>
		/// Drops the sub-second part, rounding to the nearest second with 500 ms rounding up:
		/// 10:15:30.600 becomes 10:15:31 with the same offset.
		/// </summary>
		private static DateTimeOffset ToSqlDateTimeOffset(DateTimeOffset d)
		{
			return new DateTimeOffset(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, d.Offset).AddSeconds(d.Millisecond < 500 ? 0 : 1);
		}

		/// <summary>
		/// Appends one value in a type-specific binary form; null and DBNull add no bytes, and any
		/// unlisted type throws NotSupportedException.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void WriteValueToCrcBuffer(BinaryWriter writer, object value)
		{
			Type type = value?.GetType();

			if (value == null || value == DBNull.Value) { return; }
			// Decimals are hashed as doubles, so a decimal and a double holding the same number
			// produce the same bytes.
			if (type == typeof(decimal)) { type = typeof(double); value = (double)(decimal)value; }
			if (type == typeof(int)) { writer.Write((int)value); }
			else if (type == typeof(double))
			{
				double val = (double)value;
				// Writing 0d for any zero makes -0.0 and 0.0 hash the same, since -0.0 == 0 is
				// true.
				if (val == 0)
				{
					writer.Write(0d);
				}
				else
				{
					writer.Write((double)value);
				}
			}
			else if (type == typeof(string)) { writer.Write((string)value); }
			else if (type == typeof(bool)) { writer.Write((bool)value); }
			else if (type == typeof(short)) { writer.Write((short)value); }
			else if (type == typeof(long)) { writer.Write((long)value); }
			else if (type == typeof(byte)) { writer.Write((byte)value); }
			else if (type == typeof(byte[])) { writer.Write((byte[])value); }
			else if (type == typeof(float)) { writer.Write((float)value); }
			else if (type == typeof(DateTime)) { writer.Write(((DateTime)value).Ticks); }
			else if (type == typeof(DateTimeOffset)) { writer.Write(ToSqlDateTimeOffset((DateTimeOffset)value).UtcTicks); }
			else if (type == typeof(TimeSpan)) { writer.Write(((TimeSpan)value).Ticks); }
			else if (type == typeof(Guid)) { writer.Write(((Guid)value).ToString()); }
			else { throw new NotSupportedException($"Auto serialization for type '{type}' is not supported."); }
		}
		#endregion

	}
}
