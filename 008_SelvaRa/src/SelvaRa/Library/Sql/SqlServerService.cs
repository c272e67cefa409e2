/*
 * Wraps ADO.NET calls against SQL Server for setup and maintenance: building connection strings,
 * creating and locating catalogs, managing logins, users, application roles and schema
 * permissions, and backing up or restoring databases. Each query goes through CreateCommand and
 * then ExecuteNonQuery, ExecuteScalar or ExecuteReader. Those calls catch exceptions from running
 * the command and return them in a QueryResult instead of throwing, so most public methods reduce
 * a result to its IsValid flag. Callers own the open SqlConnection and the optional transaction.
 * Many methods call ChangeDatabase first, so the connection's current database stays changed after
 * they return. Names that cannot be parameters are put in brackets or quotes after
 * EscapeIdentifier or EscapeLiteral, while values go in as SqlParameters.
 */
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Security;

namespace SelvaRa.Library.Sql
{
    public class SqlServerService
    {
        /// <summary>
        /// Catalog used when none is given, and the one server-level statements such as logins and
        /// backups switch to before running.
        /// </summary>
        public const string MasterCatalog = "master";

        /// <summary>
        /// Joins server and instance with a backslash, e.g. ("db01", "SQLEXPRESS") gives
        /// db01\SQLEXPRESS; GetInstanceName takes the part after the last backslash back out.
        /// </summary>
        public static string BuildFullInstancePath(string serverAddress, string instanceName)
        {
            return $"{serverAddress}\\{instanceName}";
        }

        /// <summary>
        /// Check that username or user id is not null
        /// </summary>
        /// <returns>True when credential is valid</returns>
        public static bool IsValidCredential(SqlCredential credential)
        {
            // A null credential, or a user id that is empty or whitespace, counts as invalid; the
            // password is not checked here.
            return !string.IsNullOrWhiteSpace(credential?.UserId);
        }

        /// <summary>
        /// A blank catalog falls back to master and a null appName becomes an empty application
        /// name. With integratedSecurity the credential is ignored; without it, user id and
        /// password are set only when IsValidCredential passes, otherwise the string carries no
        /// login at all.
        /// </summary>
        public static string BuildConnectionString(string instancePath, string catalog, int timeout,
            bool integratedSecurity, SqlCredential credential = null, string appName = null,
            bool useConnectionPool = true)
        {
            var builder = new SqlConnectionStringBuilder();
            builder.ConnectTimeout = timeout;
            builder.DataSource = instancePath;
            builder.InitialCatalog = string.IsNullOrWhiteSpace(catalog) ? MasterCatalog : catalog;
            builder.IntegratedSecurity = integratedSecurity;
            // With multiple active result sets off, a reader from ExecuteReader must be closed
            // before the same connection runs another command.
            builder.MultipleActiveResultSets = false;
            // With PersistSecurityInfo off, the password is not returned by the connection's
            // ConnectionString once it is open.
            builder.PersistSecurityInfo = false;
            builder.ApplicationName = appName ?? string.Empty;
            builder.Pooling = useConnectionPool;

            if (!integratedSecurity)
            {
                if (IsValidCredential(credential))
                {
                    builder.UserID = credential.UserId;
                    // The SecureString password is read through PinnedString inside a using block,
                    // and string.Copy hands the builder a separate string instance before that
                    // block's Dispose runs.
                    using (PinnedString pinned = new PinnedString(credential.Password))
                    {
                        builder.Password = string.Copy(pinned.Value);
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Outcome of one call; as built in this class, IsValid is false exactly when an exception
        /// was caught, and Exception then holds it.
        /// </summary>
        public class QueryResult
        {
            public QueryResult(bool isValid, Exception exception = null)
            {
                IsValid = isValid;
                Exception = exception;
            }

            public QueryResult(Exception exception)
            {
                IsValid = false;
                Exception = exception;
            }

            public bool IsValid { get; }
            public Exception Exception { get; }
        }

        /// <summary>
        /// Adds the command's return value; when built from an exception, Output is default(T),
        /// e.g. 0 for int or null for object and SqlDataReader.
        /// </summary>
        public class QueryResult<T> : QueryResult
        {
            public QueryResult(bool isValid, T output, Exception ex) : base(isValid, ex)
            {
                Output = output;
            }

            public QueryResult(T output) : base(true, null)
            {
                Output = output;
            }

            public QueryResult(Exception ex) : base(ex)
            {
            }

            public T Output { get; }
        }

        #region querys and commands

        /// <summary>
        /// Runs text SQL and reports the affected-row count in Output; the command is disposed
        /// before returning, and errors come back in the result rather than as exceptions.
        /// </summary>
        public static QueryResult<int> ExecuteNonQuery(string sql, SqlConnection connection, SqlTransaction transaction,
            params SqlParameter[] parameters)
        {
            QueryResult<int> result = null;
            using (var command = CreateCommand(sql, connection, transaction, parameters))
            {
                result = ExecuteNonQueryCommand(command);
            }

            return result;
        }

        /// <summary>
        /// Same as ExecuteNonQuery except that sql must be the stored procedure name, because the
        /// command type is StoredProcedure.
        /// </summary>
        public static QueryResult<int> ExecuteNonQueryProcedure(string sql, SqlConnection connection,
            SqlTransaction transaction, params SqlParameter[] parameters)
        {
            QueryResult<int> result = null;
            using (var command = CreateCommand(sql, connection, transaction, parameters, CommandType.StoredProcedure))
            {
                result = ExecuteNonQueryCommand(command);
            }

            return result;
        }

        /// <summary>
        /// Shared by both non-query entry points. Any exception yields an invalid result with
        /// Output 0; otherwise Output is what SqlCommand.ExecuteNonQuery returned, e.g. 3 for an
        /// UPDATE touching three rows, or -1 for statements such as CREATE DATABASE that report no
        /// row count.
        /// </summary>
        private static QueryResult<int> ExecuteNonQueryCommand(SqlCommand command)
        {
            var rows = -1;
            QueryResult<int> result = null;
            try
            {
                rows = command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                result = new QueryResult<int>(ex);
            }

            // result is non-null only when the catch ran, so the null-coalesce picks the success
            // path otherwise.
            return result ?? new QueryResult<int>(rows);
        }

        /// <summary>
        /// Output is the first column of the first row: null when no rows come back and
        /// DBNull.Value when that column is SQL NULL, which is why callers test for DBNull or
        /// convert with 'as'.
        /// </summary>
        public static QueryResult<object> ExecuteScalar(string query, SqlConnection connection,
            SqlTransaction transaction, params SqlParameter[] parameters)
        {
            object result = null;
            QueryResult<object> queryResult = null;
            using (var command = CreateCommand(query, connection, transaction, parameters))
            {
                try
                {
                    result = command.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    queryResult = new QueryResult<object>(ex);
                }
            }

            return queryResult ?? new QueryResult<object>(result);
        }

        /// <summary>
        /// Returns an open SqlDataReader that the caller must dispose; while it is open, no other
        /// command can run on this connection. On failure Output is null.
        /// </summary>
        public static QueryResult<SqlDataReader> ExecuteReader(string query, SqlConnection connection,
            SqlTransaction transaction, IEnumerable<SqlParameter> parameters = null,
            CommandBehavior behavior = CommandBehavior.Default)
        {
            SqlDataReader result = null;
            QueryResult<SqlDataReader> queryResult = null;
            using (var command = CreateCommand(query, connection, transaction, parameters))
            {
                try
                {
                    result = command.ExecuteReader(behavior);
                }
                catch (Exception ex)
                {
                    queryResult = new QueryResult<SqlDataReader>(ex);
                }
            }

            return queryResult ?? new QueryResult<SqlDataReader>(result);
        }

        /// <summary>
        /// Create SqlCommand
        /// </summary>
        private static SqlCommand CreateCommand(string sql, SqlConnection connection, SqlTransaction transaction,
            IEnumerable<SqlParameter> parameters = null, CommandType type = CommandType.Text)
        {
            // Parameters are added to this command's collection, and SqlClient throws when a
            // SqlParameter already belongs to another command's collection, so each call needs
            // fresh SqlParameter objects. Because CreateCommand runs outside the try blocks of its
            // callers, such errors propagate as exceptions instead of coming back in a
            // QueryResult.
            var command = new SqlCommand(sql, connection, transaction) {CommandType = type};
            // A null parameter list means the command gets no parameters.
            var args = parameters ?? new SqlParameter[0];
            foreach (var parameter in args)
            {
                command.Parameters.Add(parameter);
            }

            return command;
        }

        /// <summary>
        /// Doubles every ] so a name can sit inside [ ] brackets, e.g. a]b becomes [a]]b]; null
        /// stays null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name?.Replace("]", "]]");
        }

        /// <summary>
        /// Doubles single quotes so text can sit inside an N'...' literal, e.g. it's becomes it''s;
        /// null stays null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        #endregion

        #region sql instance and catalog

        /// <summary>
        /// Returns the text after the last backslash of DataSource, e.g. SQLEXPRESS for
        /// host\SQLEXPRESS, or the whole DataSource when it has no backslash.
        /// </summary>
        public string GetInstanceName(SqlConnection connection)
        {
            return connection.DataSource.Split('\\').LastOrDefault();
        }
        
        /// <summary>
        /// Get full directory path of sql instance databases.
        /// </summary>
        public string GetSqlInstanceDataDirectory(SqlConnection connection, SqlTransaction transaction = null)
        {
            // Reads the instance's data root from the registry under the given SQL Server root
            // key. The value named after the instance under Instance Names\SQL holds the name of
            // the instance's own subkey, and that subkey's Setup key supplies SQLDataRoot, or
            // SQLPath when SQLDataRoot is absent. Returns null when the Instance Names key or a
            // matching value name is missing, or when Setup has neither value.
            string GetSqlDataRoot(string sqlServerRootPath)
            {
                using (var instanceKey = Registry.LocalMachine.OpenSubKey(sqlServerRootPath + "Instance Names\\SQL"))
                {
                    string dbInstance = GetInstanceName(connection);
                    var valueKeys = instanceKey?.GetValueNames();
                    // Only proceeds when some value name matches the instance name, used as a
                    // case-insensitive regular expression.
                    if (valueKeys != null && valueKeys.Any(p =>
                            System.Text.RegularExpressions.Regex.IsMatch(p, dbInstance,
                                System.Text.RegularExpressions.RegexOptions.IgnoreCase)))
                    {
                        string keyValue = instanceKey.GetValue(dbInstance) as string;
                        using (var instanceRootKey = Registry.LocalMachine.OpenSubKey(sqlServerRootPath + keyValue))
                        {
                            using (var instanceSetupKey = instanceRootKey?.OpenSubKey("Setup"))
                            {
                                var valueNames = instanceSetupKey.GetValueNames();
                                if (valueNames.Contains("SQLDataRoot"))
                                {
                                    return instanceSetupKey?.GetValue("SQLDataRoot") as string;
                                }

                                if (valueNames.Contains("SQLPath"))
                                {
                                    return instanceSetupKey?.GetValue("SQLPath") as string;
                                }
                            }
                        }
                    }
                }

                return null;
            }

            // Fallback when the registry gives nothing. It builds Microsoft SQL
            // Server\MSSQL<major>.<instance>\MSSQL\DATA\ under Program Files, using the x86 folder
            // on 64-bit Windows. The major version comes from SERVERPROPERTY and stays 15 if that
            // query fails; e.g. version 16 and instance SQLEXPRESS give
            // ...\MSSQL16.SQLEXPRESS\MSSQL\DATA\.
            string GetDefaultPath()
            {
                string programFiles = Path.Combine(
                    Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                        ? Environment.SpecialFolder.ProgramFilesX86
                        : Environment.SpecialFolder.ProgramFiles),
                    @"Microsoft SQL Server");
                string majorVersion = "15";
                var versionResult = ExecuteScalar("SELECT SERVERPROPERTY ( 'ProductMajorVersion' )", connection,
                    transaction);
                if (versionResult.IsValid)
                {
                    majorVersion = versionResult.Output as string;
                }

                string dbInstance = GetInstanceName(connection);
                return programFiles + @"\MSSQL" + majorVersion + "." + dbInstance + @"\MSSQL\DATA\";
            }

            // First choice: ask the server for the physical path of the current database's file in
            // the filegroup whose filegroup_guid is NULL, and take that path's directory. Because
            // it reads the current database, the answer follows whatever ChangeDatabase last set.
            // A valid result with no row gives Path.GetDirectoryName(null), which returns null to
            // the caller.
            var result = ExecuteScalar(
                @"SELECT [physical_name] FROM sys.database_files a INNER JOIN sys.filegroups b ON a.data_space_id = b.data_space_id WHERE filegroup_guid IS NULL",
                connection, transaction);
            if (result.IsValid)
            {
                string dbPath = result.Output as string;
                return Path.GetDirectoryName(dbPath);
            }
            else
            {
                // Only a failed query reaches the registry lookups below; the failure is logged
                // but does not stop the method.
                Logging.Log.Error("Error reading data path.", result.Exception);
            }

            // Tries the native registry view, then the Wow6432Node view used for 32-bit
            // registrations, then the default path.
            string path = GetSqlDataRoot(@"SOFTWARE\Microsoft\Microsoft SQL Server\");
            if (path is null)
            {
                path = GetSqlDataRoot(@"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server\");
            }
                
            return path ?? GetDefaultPath();
        }

        /// <summary>
        /// Check that catalog exists.
        /// </summary>
        public bool CatalogExists(string catalog, SqlConnection connection, SqlTransaction transaction = null)
        {
            // DB_ID returns NULL for an unknown name, which ExecuteScalar hands back as
            // DBNull.Value; a failed query also reports false.
            var result = ExecuteScalar(@"SELECT DB_ID(@catalog)", connection, transaction,
                new SqlParameter("@catalog", catalog));
            return result.IsValid && result.Output != DBNull.Value;
        }

        public bool CreateCatalog(string catalog, SqlConnection connection, SqlTransaction transaction = null)
        {
            // Deletes files named <catalog>.mdf and <catalog>_log.ldf in the data directory first,
            // so leftovers from an earlier database of that name do not block CREATE DATABASE.
            // Creation goes ahead whatever that call returns.
            RemoveExistingCatalogFiles(catalog, connection, transaction);
            var result = ExecuteNonQuery($"CREATE DATABASE [{EscapeIdentifier(catalog)}]", connection, transaction);
            // CREATE DATABASE reports no row count, so success means a valid result with Output
            // -1; on failure the log shows Output, which is 0 after an exception.
            bool isSuccess = result.IsValid && result.Output == -1;
            if (!isSuccess)
            {
                Log.Error($@"Failed to created catalog. Result: {result.Output}", result.Exception);                
            }

            return isSuccess;
        }

        /// <summary>
        /// Fetch current catalog of connection.
        /// </summary>
        public string GetCurrentCatalog(SqlConnection connection, SqlTransaction transaction = null)
        {
            string catalog = null;
            // DB_NAME() with no argument names the connection's current database, i.e. whatever
            // ChangeDatabase last selected; the method returns null when the query fails.
            var result = ExecuteScalar("SELECT DB_NAME()", connection, transaction);
            if (result.IsValid)
            {
                catalog = result.Output as string;
            }

            return catalog;
        }

        /// <summary>
        /// Returns true when the directory lookup and deletions finish, including when no directory
        /// is found or no files exist; any exception, from the lookup too, is logged and gives
        /// false. The file names follow the same &lt;catalog&gt;.mdf and &lt;catalog&gt;_log.ldf
        /// pattern that RestoreDb uses.
        /// </summary>
        public bool RemoveExistingCatalogFiles(string catalog, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            try
            {
                Log.Info($"Checking for existing {catalog} catalog files.");
                // The directory comes from the current database's file, then the registry, then
                // the default path, in that order.
                string sqlSchemaPath = GetSqlInstanceDataDirectory(connection, transaction);
                if (!string.IsNullOrWhiteSpace(sqlSchemaPath))
                {
                    string filename = $"{catalog}.mdf";
                    string existingCatalogMdf = Path.Combine(sqlSchemaPath, filename);
                    if (File.Exists(existingCatalogMdf))
                    {
                        Log.Info($"Removing {catalog}.mdf file.");
                        File.Delete(existingCatalogMdf);
                    }

                    string logName = $"{catalog}_log.ldf";
                    string existingCatalogLdf = Path.Combine(sqlSchemaPath, logName);
                    if (File.Exists(existingCatalogLdf))
                    {
                        Log.Info($"Removing {catalog}_log.ldf file.");
                        File.Delete(existingCatalogLdf);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Error("Failed to remove existing files for catalog: " + catalog + ".", e);
            }

            return false;
        }

        public bool SetContainedAuthentication(bool isContained, SqlConnection connection)
        {
            // Turns the server-wide contained database authentication option on or off and applies
            // it with RECONFIGURE; state is only ever the character 1 or 0, and no transaction is
            // passed.
            char state = isContained ? '1' : '0';
            var result = ExecuteNonQuery(
                $@"EXEC sp_configure 'contained database authentication', '{state}';
RECONFIGURE;", connection, null);
            return result.IsValid;
        }
        #endregion

        #region logins
        public bool IsNewLogin(string loginId, SqlConnection connection, SqlTransaction transaction = null)
        {
            bool isNewLogin = true;
            // Counts server principals with this exact name; COUNT returns an int, so Output as
            // int? is 0 for a missing login.
            var result = ExecuteScalar($@"SELECT COUNT(1) FROM sys.server_principals WHERE [name] = @login", connection,
                transaction, new SqlParameter("@login", loginId));
            // If the query fails, the login is assumed new, so AddOrUpdateLogin would try CREATE.
            if (result.IsValid)
            {
                isNewLogin = (result.Output as int?) == 0;
            }

            return isNewLogin;
        }

        public bool AddOrUpdateLogin(SqlCredential credential, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            // Creates the login when IsNewLogin finds none, otherwise alters its password;
            // expiration and policy checks are turned off either way. The statement runs in
            // master, and the connection stays there afterwards.
            connection.ChangeDatabase(MasterCatalog);
            bool isNewLogin = IsNewLogin(credential.UserId, connection, transaction);
            QueryResult<object> result = null;
            using (PinnedString localPassword = new PinnedString(credential.Password))
            {
                // The password is placed inside a T-SQL string literal, so single quotes are
                // doubled, e.g. pa'ss becomes pa''ss; the login name is bracket-escaped instead.
                using (PinnedString fixedPassword = new PinnedString(localPassword.Value.Replace("'", "''")))
                {
                    // The full statement text contains the password, so it is also held in a
                    // PinnedString and disposed right after the call.
                    using (PinnedString passwordSql = new PinnedString(
                               @$"{(isNewLogin ? "CREATE" : "ALTER")} LOGIN [{EscapeIdentifier(credential.UserId)}] WITH PASSWORD = '{fixedPassword}', CHECK_EXPIRATION = OFF, CHECK_POLICY = OFF; "))
                    {
                        result = ExecuteScalar(passwordSql.Value, connection, transaction);
                    }
                }
            }
            return result?.IsValid ?? false;
        }

        public bool AddLoginToServerRole(string login, string role, SqlConnection connection,
            SqlTransaction transaction = null, string catalog = "master")
        {
            // Adds a login to a fixed server role through sp_addsrvrolemember, with both names
            // passed as parameters; catalog defaults to master and becomes the connection's
            // current database.
            connection.ChangeDatabase(catalog);
            return ExecuteScalar(@"Exec sp_addsrvrolemember @login, @role; ", connection,
                transaction, new SqlParameter("@login", login), new SqlParameter("@role", role)).IsValid;
        }

        public bool DenyLoginAllDatabaseAccess(string login, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            connection.ChangeDatabase(MasterCatalog);
            // Denies VIEW ANY DATABASE to the login, so it no longer sees databases it does not
            // own when it lists databases.
            return ExecuteScalar($@"DENY VIEW ANY DATABASE TO [{EscapeIdentifier(login)}]", connection, transaction).IsValid;
        }

        public bool AssignLoginAsOwner(string catalog, string login, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            connection.ChangeDatabase(MasterCatalog);
            // Makes the login the database owner; both names are bracket-escaped because they are
            // identifiers, not parameters.
            return ExecuteScalar($@"ALTER AUTHORIZATION ON DATABASE::[{EscapeIdentifier(catalog)}] TO [{EscapeIdentifier(login)}]", connection, transaction).IsValid;
        }

        public IEnumerable<string> GetOwnedCatalogs(string login, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            var catalogs = new List<string>();
            // Lists databases whose owner SID maps, through suser_sname, to this login name. A
            // failed query gives a null reader, which using tolerates and the loop skips, so
            // errors yield an empty list.
            using (var reader = ExecuteReader(
                       @"SELECT [name] FROM (SELECT suser_sname( owner_sid ) as [dbowner], [name] FROM sys.databases) as results WHERE [dbowner] = @login",
                       connection, transaction, new[] { new SqlParameter("@login", login) }).Output)
            {
                while (reader != null && reader.Read())
                {
                    catalogs.Add(reader.GetString(0));
                }
            }

            return catalogs;
        }

        public bool SetLoginStatus(string login, bool enabled, SqlConnection connection, SqlTransaction transaction = null)
        {
            connection.ChangeDatabase(MasterCatalog);
            // Only two fixed keywords can be chosen here, so only the login name needs escaping.
            string action = enabled ? @"ENABLE" : @"DISABLE";

            return ExecuteNonQuery($@"ALTER LOGIN [{EscapeIdentifier(login)}] {action}", connection, transaction).IsValid;
        }

        public bool DropLogin(string login, SqlConnection connection, SqlTransaction transaction = null)
        {
            connection.ChangeDatabase(MasterCatalog);
            // The IF EXISTS guard lets dropping a missing login succeed; the existence test uses
            // the parameter, while DROP LOGIN needs the bracketed name.
            return ExecuteNonQuery(
                $@"IF EXISTS (SELECT name FROM master.sys.server_principals WHERE name = @login) BEGIN DROP LOGIN [{EscapeIdentifier(login)}] END",
                connection, transaction, new SqlParameter("@login", login)).IsValid;
        }
        #endregion

        #region catalog users

        public bool IsNewUser(string catalog, string userId, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            // Switches to catalog and counts SQL users (type S) with this name; a failed query
            // counts as a new user.
            connection.ChangeDatabase(catalog);
            bool isNewUser = true;
            var result = ExecuteScalar($@"SELECT COUNT(1) FROM sys.database_principals WHERE [type] = N'S' AND [name] = @user", connection,
                transaction, new SqlParameter("@user", userId));
            if (result.IsValid)
            {
                isNewUser = (result.Output as int?) == 0;
            }

            return isNewUser;
        }

        public bool CreateUser(string catalog, string login, string defaultSchema, string userId, SqlConnection connection, SqlTransaction transaction = null)
        {
            connection.ChangeDatabase(catalog);
            //create user
            bool isNewUser = IsNewUser(catalog, userId, connection, transaction);
            // An existing user counts as success, without checking its login or schema.
            var isSuccess = !isNewUser;

            if (isNewUser)
            {
                // A null userId takes the login name for CREATE USER, after the existence check
                // has already run with the original userId.
                userId = userId ?? login;

                isSuccess = ExecuteNonQuery($@"CREATE USER [{EscapeIdentifier(userId)}] FOR LOGIN [{EscapeIdentifier(login)}] WITH DEFAULT_SCHEMA = [{EscapeIdentifier(defaultSchema)}];", connection, transaction).IsValid;
            }

            return isSuccess;
        }

        public bool AddRoleMember(string catalog, string user, string role, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            connection.ChangeDatabase(catalog);
            // Adds user to a database role in catalog; both are identifiers, so both are
            // bracket-escaped.
            return ExecuteNonQuery($@"ALTER ROLE [{EscapeIdentifier(role)}] ADD MEMBER [{EscapeIdentifier(user)}];", connection, transaction).IsValid;
        }

        public bool CreateOrUpdateApplicationRole(string catalog, string defaultSchema, SqlCredential credential,
            SqlConnection connection, SqlTransaction transaction = null)
        {
            // Creates the application role named by credential.UserId when DATABASE_PRINCIPAL_ID
            // finds no principal of that name, otherwise alters it, setting password and default
            // schema in both cases.
            connection.ChangeDatabase(catalog);
            // Fragment shared by the CREATE and ALTER branches. It is T-SQL string-building text:
            // the outer batch concatenates QUOTENAME of the role name and schema, and QUOTENAME of
            // the password with ' as delimiter, into the dynamic statement.
            string setApplicationRoleCommand = " APPLICATION ROLE ' + QUOTENAME(@userID) + N' WITH PASSWORD = N' + QUOTENAME(@password,'''') + N', DEFAULT_SCHEMA = ' + QUOTENAME(@schema) + N';\n";
            string sql = "IF DATABASE_PRINCIPAL_ID(''' + @userID + N''') IS NULL\n     CREATE" + setApplicationRoleCommand + " ELSE\n     ALTER" + setApplicationRoleCommand;

            // The outer batch receives the three SqlParameters, builds @sql from them and passes
            // it to sp_executesql, so the role name, password and schema reach the server as
            // parameters and are quoted there rather than in C#.
            string procedure = $@"
                    DECLARE @sql nvarchar(MAX);
                    DECLARE @params nvarchar(MAX);
                    SET @sql =
                        N'{sql}'
                    SET @params = N'@userID nvarchar(MAX), @password nvarchar(MAX), @schema nvarchar(MAX)';
                    EXECUTE sp_executesql @sql, @params, @userID = @userID, @password = @password, @schema = @schema";
            // The password is read through PinnedString only while the command runs.
            using (PinnedString passwordPinned = new PinnedString(credential.Password))
            {
                var parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@userID", credential.UserId),
                    new SqlParameter("@password", passwordPinned.Value),
                    new SqlParameter("@schema", defaultSchema),
                };
                return ExecuteNonQuery(procedure, connection, transaction, parameters.ToArray()).IsValid;
            }
        }

        public byte[] ActivateApplicationRole(SqlCredential credential, SqlConnection connection)
        {
            // Switches this connection's security context to the application role through
            // sp_setapprole and returns the cookie that DeActivateApplicationRole needs to switch
            // back. Throws when the connection is null or not open, the role name is blank, or the
            // password is empty.
            if (connection == null)
            {
                throw new ArgumentNullException("DbConnection");
            }

            if (!connection.State.HasFlag(ConnectionState.Open))
            {
                throw new InvalidOperationException(
                    "DBConnection must be opened before activating application role");
            }

            // A null credential also lands here through ?., so the Password read below never
            // touches a null credential.
            if (string.IsNullOrWhiteSpace(credential?.UserId))
            {
                throw new ArgumentNullException("appRoleName");
            }

            if (credential.Password.Length == 0)
            {
                throw new ArgumentNullException("password");
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "sp_setapprole";

                command.Parameters.Add(new SqlParameter("@rolename", credential.UserId));
                using (PinnedString password = new PinnedString(credential.Password))
                {
                    command.Parameters.Add(new SqlParameter("@password", password.Value));
                    // @fCreateCookie = 1 asks sp_setapprole to return a cookie in the @cookie
                    // output parameter, which sp_unsetapprole later needs to revert this
                    // connection.
                    command.Parameters.Add(new SqlParameter("@fCreateCookie", SqlDbType.Bit) { Value = true });

                    // Declared as 50-byte binary with InputOutput direction so it can receive the
                    // cookie.
                    var cookieParameter = new SqlParameter("@cookie", SqlDbType.Binary, 50)
                    {
                        Direction = ParameterDirection.InputOutput
                    };
                    command.Parameters.Add(cookieParameter);

                    // Errors from sp_setapprole, such as a wrong password, are not caught here and
                    // reach the caller.
                    command.ExecuteNonQuery();

                    if (cookieParameter.Value == null)
                    {
                        throw new InvalidOperationException("Failed to set application role.");
                    }

                    // The caller must keep this cookie to revert the connection with
                    // DeActivateApplicationRole.
                    return (byte[])cookieParameter.Value;
                }
            }
        }

        public void DeActivateApplicationRole(byte[] cookie, SqlConnection conection)
        {
            // Reverts the application role set with the matching cookie through sp_unsetapprole. A
            // null cookie throws, and a connection that is not open is left alone without error.
            if (cookie == null)
            {
                throw new ArgumentNullException("Cannot deactivate application role without cookie");
            }

            if (conection.State.HasFlag(ConnectionState.Open))
            {
                using (var command = conection.CreateCommand())
                {
                    command.CommandText = "sp_unsetapprole";
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@cookie", SqlDbType.VarBinary, 50) { Value = cookie });
                    command.ExecuteNonQuery();
                }
            }
        }

        public string FetchCurrentUser(SqlConnection connection, SqlTransaction transaction = null)
        {
            string user = null;
            // USER_NAME() gives the database user of the current context, e.g. the application
            // role name after ActivateApplicationRole; the method returns null when the query
            // fails.
            var currentUser = ExecuteScalar($@"SELECT USER_NAME();", connection, transaction);
            if (currentUser.IsValid)
            {
                user = currentUser.Output as string;
            }

            return user;
        }
        #endregion

        #region users and permissions

        /// <summary>
        /// Apply permissions for specified user. DB should be user db, not application DB.
        /// </summary>
        public bool GrantSchemaPermissions(string catalog, string schema, SqlCredential credential,
            SqlPermissionAction action, IEnumerable<SqlSchemaPermission> permissions, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            // The current database becomes catalog, which per the summary should be the user
            // database.
            connection.ChangeDatabase(catalog);
            // The action's SqlArgumentAttribute Name is the statement verb; permissions are
            // de-duplicated, each mapped to its attribute Name, then comma-joined. For example, an
            // action whose Name is GRANT with permissions named SELECT and INSERT gives GRANT
            // SELECT, INSERT ON SCHEMA :: [schema] TO [user].
            var actionCommand = action.GetAttributeOfType<SqlArgumentAttribute>().Name;
            var permissionSql = permissions.Distinct().Select(p => p.GetAttributeOfType<SqlArgumentAttribute>()?.Name);
            string permission = string.Join(", ", permissionSql);
            // sql continues the literal opened by N' in the batch below: the verb and permissions
            // stay literal text, then ' closes it, and QUOTENAME(@schema) and QUOTENAME(@userID)
            // are concatenated, so the server quotes both names.
            string sql = actionCommand + " " + permission +
                         @" ON SCHEMA :: ' + QUOTENAME(@schema) + N' TO ' + QUOTENAME(@userID);";

            string procedure = $@"
                    DECLARE @sql nvarchar(MAX);
                    DECLARE @params nvarchar(MAX);
                    SET @sql =
                        N'{sql}
                    SET @params = N'@userID nvarchar(MAX), @schema nvarchar(MAX)';
                    EXECUTE sp_executesql @sql, @params, @userID = @userID, @schema = @schema";
            var parameters = new List<SqlParameter>()
            {
                new SqlParameter("@userID", credential.UserId),
                new SqlParameter("@schema", schema),
            };
            // Runs the outer batch with @userID and @schema; the final statement it builds is
            // executed through sp_executesql.
            return ExecuteNonQuery(procedure, connection, transaction, parameters.ToArray()).IsValid;
        }
        #endregion

        #region database maintenance

        public bool GetDatabaseSize(string catalog, out double kbytes, SqlConnection connection,
            SqlTransaction transaction = null)
        {
            // Sums the sizes of all catalog files from sys.master_files. size counts 8 KB pages,
            // so *8 gives kilobytes, e.g. 1,280 pages give 10,240. kbytes stays -1 and the result
            // false when the catalog is missing, the query fails, or the sum does not come back as
            // an int.
            kbytes = -1;
            bool isSuccess = false;
            if (CatalogExists(catalog, connection, transaction))
            {
                string dbTable = @"sys.databases";
                string masterFileTable = @"sys.master_files";
                string columnName = "database_id";
                var result = ExecuteScalar(@"SELECT SUM(size)*8 FROM " + dbTable + @" JOIN " + masterFileTable + @" ON " +
                                           dbTable + "." + columnName + " = " + masterFileTable + @"." + columnName +
                                           " WHERE " + dbTable + @".name = @catalog GROUP BY " + dbTable + ".name",
                    connection, transaction, new SqlParameter("@catalog", catalog));
                if (result.IsValid)
                {
                    switch (result.Output)
                    {
                        case int bytes:
                            kbytes = bytes;
                            isSuccess = true;
                            break;
                    }
                }
            }

            return isSuccess;
        }

        public QueryResult<int> BackupDb(string catalog, string dstFilePath, SqlConnection connection)
        {
            // CHECKSUM verifies page integrity, full backup only
            // STATS https://docs.microsoft.com/en-us/previous-versions/sql/sql-server-2008-r2/ms186865(v=sql.105)
            // VERIFYONLY - https://docs.microsoft.com/en-us/previous-versions/sql/sql-server-2008-r2/ms175455(v=sql.105)
            connection.ChangeDatabase(MasterCatalog);
            // Full backup of catalog to dstFilePath, run from master. INIT overwrites existing
            // backup sets in the file, and CHECKSUM validates pages while writing. The same batch
            // then finds the newest backup set position for the database in msdb and runs RESTORE
            // VERIFYONLY against it. When no record exists it raises a severity 16 error, which
            // comes back as an invalid QueryResult.
            string catalogName = EscapeIdentifier(catalog);
            // The name appears both as an identifier and inside N'...' literals, so it is escaped
            // both ways, e.g. it's]x becomes [it's]]x] and N'it''s]x'.
            string catalogLiteral = EscapeLiteral(catalog);
            string filePath = EscapeLiteral(dstFilePath);
            return ExecuteNonQuery($@"BACKUP DATABASE [{catalogName}] TO DISK = N'{filePath}' 
                        WITH NOFORMAT, INIT, CHECKSUM, 
                        NAME = N'{catalogLiteral}-Full Database Backup', SKIP, NOREWIND, NOUNLOAD, STATS = 10
                        declare @backupSetId as int
                        select @backupSetId = position from msdb..backupset where database_name=N'{catalogLiteral}' and 
                        backup_set_id=(select max(backup_set_id) from msdb..backupset where database_name=N'{catalogLiteral}' )
                        if @backupSetId is null begin raiserror(N'Verify failed. Backup information for database ''{catalogLiteral}'' not found.', 16, 1) end
                        RESTORE VERIFYONLY FROM  DISK = N'{filePath}' 
                        WITH  FILE = @backupSetId,  NOUNLOAD,  NOREWIND", connection, null);
        }

        public QueryResult<int> RestoreDb(string dstCatalog, string restoreFilePath, SqlConnection connection,
            string srcCatalog = null)
        {
            // MOVE - location to move data files from previously saved backup / file, catalog log
            // REPLACE: If the database exists, force restore over the existing database. The overwritten database is, orphaned and the files, 
            // are unusable unless moved, you can use MOVE
            // NOUNLOAD: If the backup set includes multiple backup and recovery files, after the restore operation is completed, 
            // all tape drives will be rewound and then unloaded
            // STATS: revelas progress
            // WITH FILE: File number of the backup set to use pack from Restore Header
            string dbDir = GetSqlInstanceDataDirectory(connection);
            // Data and log files of the restored database go to <dst>.mdf and <dst>_log.ldf in the
            // directory from GetSqlInstanceDataDirectory.
            string modFilePath = Path.Combine(dbDir, $@"{dstCatalog}.mdf");
            string logFilePath = Path.Combine(dbDir, $@"{dstCatalog}_log.ldf");
            // MOVE needs the logical file names inside the backup, taken as the source catalog
            // name and that name plus _log; e.g. srcCatalog null and dstCatalog Shop gives MOVE
            // N'Shop' and N'Shop_log'.
            srcCatalog = string.IsNullOrWhiteSpace(srcCatalog) ? dstCatalog : srcCatalog;
            string dstCatalogName = EscapeIdentifier(dstCatalog);
            // The batch forces single-user mode, rolling back other sessions' open transactions,
            // restores with REPLACE, then returns to multi-user. FILE = 1 takes the first backup
            // set, which matches files written by BackupDb because INIT leaves a single set.
            return ExecuteNonQuery($@"USE [master]
                             ALTER DATABASE [{dstCatalogName}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE
                             RESTORE DATABASE [{dstCatalogName}] FROM  DISK = N'{EscapeLiteral(restoreFilePath)}' 
                             WITH  FILE = 1,  
                             MOVE N'{EscapeLiteral(srcCatalog)}' TO N'{EscapeLiteral(modFilePath)}',  
                             MOVE N'{EscapeLiteral(srcCatalog)}_log' TO N'{EscapeLiteral(logFilePath)}', 
                             NOUNLOAD,  REPLACE,  STATS = 5
                             ALTER DATABASE [{dstCatalogName}] SET MULTI_USER", connection, null);
        }

        #endregion
    }
}
