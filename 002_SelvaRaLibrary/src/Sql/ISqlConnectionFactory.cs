/*
 * Opens SQL Server connections to a named catalog on a configured server, with optional
 * credential, timeout and pooling.
 */
using System.Data.SqlClient;

namespace SelvaRa.Library.Sql
{
	public interface ISqlConnectionFactory
	{
		string ServerAddress { get; }
		string InstanceName { get; }
		bool UseIntegratedSecurity { get; }
		SqlCredential Credential { get; set; }
		SqlConnection OpenConnection(string catalog, int timeout = 30, SqlCredential credential = null, bool useConnectionPool = true);
	}
}
