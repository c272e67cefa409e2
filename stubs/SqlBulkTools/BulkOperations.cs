// Stand-in for the SqlBulkTools package, which no registry serves here: only the members SelvaRa calls,
// doing the insert-or-update through SqlClient with parameters, row by row.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SqlBulkTools.Enumeration;

namespace SqlBulkTools
{
    namespace Enumeration
    {
        public enum ColumnDirectionType
        {
            Input,
            InputOutput
        }
    }

    public class BulkCopySettings
    {
        public int BatchSize { get; set; }
        public int BulkCopyTimeout { get; set; } = 600;
        public SqlBulkCopyOptions SqlBulkCopyOptions { get; set; } = SqlBulkCopyOptions.Default;
    }

    public class BulkOperations
    {
        public BulkSetup<T> Setup<T>() where T : class => new BulkSetup<T>();
    }

    public class BulkSetup<T> where T : class
    {
        public BulkTable<T> ForCollection(IEnumerable<T> list) => new BulkTable<T>(list);
    }

    public class BulkTable<T> where T : class
    {
        internal readonly IEnumerable<T> Items;
        internal string TableName;
        internal BulkCopySettings Settings = new BulkCopySettings();
        internal readonly List<PropertyInfo> Columns = new List<PropertyInfo>();

        internal BulkTable(IEnumerable<T> items)
        {
            Items = items;
        }

        public BulkTable<T> WithTable(string tableName)
        {
            TableName = tableName;
            return this;
        }

        public BulkTable<T> WithBulkCopySettings(BulkCopySettings settings)
        {
            Settings = settings ?? new BulkCopySettings();
            return this;
        }

        public BulkAddColumn<T> AddColumn(Expression<Func<T, object>> column)
        {
            Columns.Add(BulkInsertOrUpdate<T>.GetProperty(column));
            return new BulkAddColumn<T>(this);
        }
    }

    public class BulkAddColumn<T> where T : class
    {
        private readonly BulkTable<T> _table;

        internal BulkAddColumn(BulkTable<T> table)
        {
            _table = table;
        }

        public BulkAddColumn<T> AddColumn(Expression<Func<T, object>> column)
        {
            _table.Columns.Add(BulkInsertOrUpdate<T>.GetProperty(column));
            return this;
        }

        public BulkInsertOrUpdate<T> BulkInsertOrUpdate() => new BulkInsertOrUpdate<T>(_table);
    }

    /// <summary>
    /// Updates each row whose match columns equal a row of the table, and inserts the others. An identity
    /// column is left to the database on insert (unless KeepIdentity is set); with InputOutput the new
    /// identity value is written back into the object.
    /// </summary>
    public class BulkInsertOrUpdate<T> where T : class
    {
        private readonly BulkTable<T> _table;
        private readonly List<PropertyInfo> _matchOn = new List<PropertyInfo>();
        private PropertyInfo _identity;
        private ColumnDirectionType _identityDirection;

        internal BulkInsertOrUpdate(BulkTable<T> table)
        {
            _table = table;
        }

        public BulkInsertOrUpdate<T> SetIdentityColumn(Expression<Func<T, object>> column, ColumnDirectionType direction)
        {
            _identity = GetProperty(column);
            _identityDirection = direction;
            return this;
        }

        public BulkInsertOrUpdate<T> MatchTargetOn(Expression<Func<T, object>> column)
        {
            _matchOn.Add(GetProperty(column));
            return this;
        }

        public void Commit(SqlConnection connection, SqlTransaction transaction = null)
        {
            if (_matchOn.Count == 0)
                throw new InvalidOperationException("MatchTargetOn must name at least one column.");
            if (connection.State != System.Data.ConnectionState.Open)
                connection.Open();

            var keepIdentity = _table.Settings.SqlBulkCopyOptions.HasFlag(SqlBulkCopyOptions.KeepIdentity);
            var table = Quote(_table.TableName ?? typeof(T).Name);
            var columns = _table.Columns.GroupBy(c => c.Name).Select(g => g.First()).ToList();
            var updated = columns.Where(c => !_matchOn.Any(m => m.Name == c.Name) && c.Name != _identity?.Name).ToList();
            var inserted = columns.Where(c => _identity == null || keepIdentity || c.Name != _identity.Name).ToList();
            var where = string.Join(" AND ", _matchOn.Select(m => $"{Quote(m.Name)} = @{m.Name}"));

            var sql = "";
            if (updated.Count > 0)
                sql += $"UPDATE {table} SET {string.Join(", ", updated.Select(c => $"{Quote(c.Name)} = @{c.Name}"))} WHERE {where};\n";
            else
                sql += $"SELECT 1 FROM {table} WHERE {where};\n";
            sql += "IF @@ROWCOUNT = 0\nBEGIN\n";
            if (_identity != null && keepIdentity) sql += $"SET IDENTITY_INSERT {table} ON;\n";
            sql += $"INSERT INTO {table} ({string.Join(", ", inserted.Select(c => Quote(c.Name)))}) " +
                   $"VALUES ({string.Join(", ", inserted.Select(c => "@" + c.Name))});\n";
            if (_identity != null && keepIdentity) sql += $"SET IDENTITY_INSERT {table} OFF;\n";
            sql += _identity != null && !keepIdentity ? "SELECT CAST(SCOPE_IDENTITY() AS bigint);\n" : "SELECT NULL;\n";
            sql += "END\nELSE SELECT NULL;";

            var parameters = columns.Union(_matchOn).GroupBy(c => c.Name).Select(g => g.First()).ToList();
            foreach (var item in _table.Items)
            {
                using (var cmd = new SqlCommand(sql, connection, transaction))
                {
                    cmd.CommandTimeout = _table.Settings.BulkCopyTimeout;
                    foreach (var p in parameters)
                        cmd.Parameters.AddWithValue("@" + p.Name, p.GetValue(item) ?? DBNull.Value);
                    var newId = cmd.ExecuteScalar();
                    if (newId != null && newId != DBNull.Value && _identityDirection == ColumnDirectionType.InputOutput)
                    {
                        var type = Nullable.GetUnderlyingType(_identity.PropertyType) ?? _identity.PropertyType;
                        _identity.SetValue(item, Convert.ChangeType(newId, type));
                    }
                }
            }
        }

        private static string Quote(string name) => "[" + name.Replace("]", "]]") + "]";

        internal static PropertyInfo GetProperty(Expression<Func<T, object>> column)
        {
            var body = column.Body is UnaryExpression unary ? unary.Operand : column.Body;
            if (body is MemberExpression member && member.Member is PropertyInfo property)
                return property;
            throw new ArgumentException("The expression must name a property.", nameof(column));
        }
    }
}
