using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using LinqKit;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Search;
using SelvaRa.Services.Search.Filters;
using Xunit;

namespace SelvaRa.Tests.Model
{
    /// <summary>
    /// The EF6 model (embedded csdl/ssdl/msl) and the schema scripts, with no server: every context
    /// is built from DbConnectionUtil's entity connection over an unopened SqlConnection, and its
    /// queries are turned into T-SQL without running them.
    /// </summary>
    public class ModelTests
    {
        public static TheoryData<DataSourceType> Sources => new TheoryData<DataSourceType>
        {
            DataSourceType.HvdsDb, DataSourceType.HvdsStageDb, DataSourceType.HvdsArchiveDb, DataSourceType.HvdsArchiveViewDb, DataSourceType.Dpldb
        };

        /// <summary>
        /// The contexts of DataServiceUtil.CreateContext, with the arguments FetchPagedSearch passes;
        /// only its AppRoleUtility.EnsureOpenAndActive, which opens the connection, is left out.
        /// </summary>
        static DbContext Create(DataSourceType source)
        {
            switch (source)
            {
                case DataSourceType.HvdsDb: return new HVDSContext(false, false, contextName: "HVDSContext");
                case DataSourceType.HvdsStageDb: return new HVDSStageContext(false, false);
                case DataSourceType.HvdsArchiveDb: return new HVDSArchiveContext(false, false);
                case DataSourceType.HvdsArchiveViewDb: return new HVDSArchiveViewContext(false, false);
                default: return new DataProContext(false, false);
            }
        }

        static bool IsScalar(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(byte[]);
        }

        [Theory]
        [MemberData(nameof(Sources))]
        public void EachContextBindsTheEntityClassesAndQueriesEverySetAndNavigation(DataSourceType source)
        {
            using (var ctx = Create(source))
            {
                var connection = Assert.IsType<SqlConnection>(ctx.Database.Connection);
                Assert.Equal(DbConnectionUtil.GetCatalog(source), connection.Database);

                var workspace = ((IObjectContextAdapter)ctx).ObjectContext.MetadataWorkspace;
                var setMappings = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace).Single().EntitySetMappings.ToList();
                var types = ctx.GetType().GetProperties()
                    .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                    .Select(p => p.PropertyType.GetGenericArguments()[0]).ToList();
                Assert.Equal(source == DataSourceType.Dpldb ? 26 : 44, types.Count);
                Assert.Equal(types.Count, setMappings.Count);

                foreach (var type in types)
                {
                    var setMapping = setMappings.Single(m => m.EntitySet.ElementType.Name == type.Name);
                    var entity = setMapping.EntitySet.ElementType;
                    var table = setMapping.EntityTypeMappings.Single().Fragments.Single().StoreEntitySet;
                    Assert.Contains($"FROM [{table.Schema}].[{(string.IsNullOrEmpty(table.Table) ? table.Name : table.Table)}] AS [Extent1]", ctx.Set(type).ToString());

                    // EF skips a CLR property the model lacks, so a stored value would silently be lost; and a
                    // NULL read into a non-nullable value type fails.
                    foreach (var property in type.GetProperties().Where(p => p.DeclaringType != typeof(ObjectBase) && IsScalar(p.PropertyType)
                        && p.DeclaringType.GetField($"<{p.Name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic) != null))
                    {
                        Assert.True(entity.Properties.Contains(property.Name), $"{type.FullName}.{property.Name} is not in the model");
                        var nullable = !property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null;
                        Assert.True(nullable || !entity.Properties[property.Name].Nullable, $"{type.FullName}.{property.Name} can't hold NULL");
                    }

                    foreach (var navigation in entity.NavigationProperties)
                    {
                        Assert.Contains(" JOIN ", ctx.Set(type).Include(navigation.Name).ToString());
                    }

                    // CopyTable, the CRC and the installer's SQL take their columns and keys from TableMapping.
                    if (ctx is HVDSContext hvds)
                    {
                        var columns = (IEnumerable<string>)typeof(HVDSContext).GetMethod(nameof(HVDSContext.Columns)).MakeGenericMethod(type).Invoke(hvds, null);
                        var keys = (IEnumerable<string>)typeof(HVDSContext).GetMethod(nameof(HVDSContext.KeyNames)).MakeGenericMethod(type).Invoke(hvds, null);
                        Assert.Equal(TableMapping.TableColumns[type], columns);
                        Assert.Equal(TableMapping.TableKeys[type], keys);
                    }
                }

                if (ctx is HVDSContext)
                {
                    var persist = workspace.GetEntityContainer("HVDSContext", DataSpace.CSpace).FunctionImports.Single();
                    Assert.Equal("DbScriptLogPersist", persist.Name);
                    Assert.Equal(new[] { "ScriptName", "UpdatedBy", "ScriptPurpose" }, persist.Parameters.Select(p => p.Name));
                }

                Assert.Equal(ConnectionState.Closed, connection.State);
            }
        }

        /// <summary>
        /// The query of DataServiceUtil.FetchPagedSearch: the search, the page's own filters, then
        /// FetchPagedResult's sort and page, which its Count and ToList would run.
        /// </summary>
        internal static string PagedSearchSql<T>(HVDSContext ctx, SearchData search, IEnumerable<IQueryableFilter<T>> filters = null) where T : ObjectBase
        {
            var query = ctx.Set<T>().AsSearchQuery(search.Filters, search.NavProps);
            if (filters != null)
            {
                query = FilterUtils.ApplyFilters(query, filters);
            }
            return Sql(query.AsSortQuery(search.SortItems).Skip(search.PageIndex * search.PageSize).Take(search.PageSize));
        }

        static string Sql(IQueryable query) => Regex.Replace(query.ToString(), @"\s+", " ");

        [Theory]
        [MemberData(nameof(Sources))]
        public void QueriesTheDataServicesRunBecomeSql(DataSourceType source)
        {
            using (var ctx = Create(source))
            {
                if (ctx is DataProContext dataPro)
                {
                    // DataProImportService.LoadProtocolResultsFromDB
                    var typeIds = new List<int> { 4, 7 };
                    var runProtocols = Sql(dataPro.RunProtocols.Include("RunVials.RunVialResults").Include("Signatures.User")
                        .Include("SystemResults.SystemResultItems").Include("StartedByUser").Include("StoppedByUser")
                        .Where(rp => typeIds.Contains(rp.ProtocolType_ID.Value)).AsNoTracking());
                    Assert.Contains("[dpldb].[RunVialResult]", runProtocols);
                    Assert.Contains("[dpldb].[SystemResultItem]", runProtocols);
                    Assert.Contains("WHERE ([Extent1].[ProtocolType_ID] IN (4, 7)) AND ([Extent1].[ProtocolType_ID] IS NOT NULL)", runProtocols);
                    return;
                }

                var hvds = (HVDSContext)ctx;

                // SampleResultHistoryVM.FetchSamples: page 3 of 25, a type and a date range, rejected results hidden,
                // restricted to the user's analyzers.
                Expression<Func<SampleResult, int?>> analyzer = sample => sample.VialResult.AnalyzerId;
                var samples = PagedSearchSql(hvds,
                    SearchDataFactory.CreateSampleSearch(2, 25,
                        new[]
                        {
                            new SearchFilter(SampleResultPropertyType.SampleType, SearchComparisonType.EQU, 3),
                            new SearchFilter(SampleResultPropertyType.Timestamp, SearchComparisonType.BETWEEN,
                                new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero), new DateTimeOffset(2024, 1, 31, 0, 0, 0, TimeSpan.Zero))
                        },
                        new[] { new SortItem(SampleResultPropertyType.Timestamp, OrderByType.Descending), new SortItem(SampleResultPropertyType.AnalyzerName) }),
                    new IQueryableFilter<SampleResult>[]
                    {
                        new PropertyFilter<SampleResult>(SampleResultPropertyType.IsReject, SearchComparisonType.EQU, false),
                        new ExpressionInFilter<SampleResult, int>(analyzer, new List<int> { 5, 6 })
                    });
                Assert.Contains("FROM [dbo].[SampleResult] AS [Extent1] INNER JOIN [dbo].[VialResult] AS [Extent2] ON [Extent1].[VialResultId] = [Extent2].[VialResultId]", samples);
                Assert.Contains("WHERE (3 = [Extent2].[SampleTypeId]) AND ([Extent1].[Timestamp] >= convert(DateTimeOffset, '2024-01-01 00:00:00.0000000 +00:00', 121))"
                    + " AND ([Extent1].[Timestamp] < convert(DateTimeOffset, '2024-02-01 00:00:00.0000000 +00:00', 121)) AND (0 = [Extent1].[IsReject]) AND ([Extent2].[AnalyzerId] IN (5, 6))"
                    + " ORDER BY row_number() OVER (ORDER BY [Extent1].[Timestamp] DESC, [Extent3].[AnalyzerName] ASC) OFFSET 50 ROWS FETCH NEXT 25 ROWS ONLY", samples);
                Assert.Contains("LEFT OUTER JOIN [dbo].[Region]", samples);

                // ProtocolHistoryVM with its sample results, AuditReportHistoryVM and UserListVM, each sorted as their pages start.
                var protocols = PagedSearchSql<ProtocolResult>(hvds, SearchDataFactory.CreateProtocolSearch(0, 10,
                    new[] { new SearchFilter(ProtocolResultPropertyType.ProtocolType, SearchComparisonType.EQU, (int)SelvaRa.Objects.Data.Constants.ProtocolType.Calibration) },
                    new[] { new SortItem(ProtocolResultPropertyType.StartedDate, OrderByType.Descending) }, includeSampleResults: true));
                Assert.Contains("WHERE 7 = [Extent1].[ProtocolTypeId] ORDER BY row_number() OVER (ORDER BY [Extent1].[StartedDate] DESC) OFFSET 0 ROWS FETCH NEXT 10 ROWS ONLY", protocols);
                Assert.Contains("[dbo].[Signature]", protocols);
                Assert.Contains("[dbo].[SampleResult]", protocols);
                var reports = PagedSearchSql<AuditTrailReport>(hvds, SearchDataFactory.CreateAuditReportSearch(1, 20, null,
                    new[] { new SortItem(AuditTrailReportPropertyType.CreatedOn, OrderByType.Descending) }));
                Assert.Contains("OFFSET 20 ROWS FETCH NEXT 20 ROWS ONLY", reports);
                Assert.Contains("FROM [dbo].[Signature] AS [Extent2] LEFT OUTER JOIN [dbo].[Image] AS [Extent3] ON [Extent2].[ImageId] = [Extent3].[ImageId]", reports);
                var users = PagedSearchSql<User>(hvds, SearchDataFactory.CreateUserSearch(0, 10, null, new[] { new SortItem(UserPropertyType.Username) }));
                Assert.Contains($"WHERE ({(short)AccountStatus.Retired} <> [Extent1].[Status]) AND ([Extent1].[UserId] > 0) ORDER BY row_number() OVER (ORDER BY [Extent1].[UserName] ASC)", users);
                Assert.Contains("LEFT OUTER JOIN [dbo].[UserRolePermission]", users);

                // AuditDataService.FindNewDp2Audits: AppTypeId 1 ANDed with the OR chain of the import keys.
                var predicate = PredicateBuilder.New<AppAudit>().And(a => a.AppTypeId == 1);
                var importKeys = PredicateBuilder.New<AppAudit>();
                foreach (var key in new[] { new { EventCode = 12, Audit_ID = 100 }, new { EventCode = 13, Audit_ID = 101 } })
                {
                    importKeys = importKeys.Or(a => a.ActionId == key.EventCode && a.OrigKeyId == key.Audit_ID);
                }
                var audits = Sql(hvds.AppAudits.AsNoTracking().Where(predicate.And(importKeys))
                    .Select(a => new { a.Timestamp, a.ActionId, a.OrigKeyId, a.AppAuditId }));
                Assert.EndsWith("FROM [dbo].[AppAudit] AS [Extent1] WHERE (1 = [Extent1].[AppTypeId]) AND ((([Extent1].[ActionId] = @p__linq__0) AND ([Extent1].[OrigKeyId] = @p__linq__1))"
                    + " OR (([Extent1].[ActionId] = @p__linq__2) AND ([Extent1].[OrigKeyId] = @p__linq__3)))", audits);
            }
        }

        public static TheoryData<string, DataSourceType> Scripts => new TheoryData<string, DataSourceType>
        {
            { "SelvaRaDB_Create.sql", DataSourceType.HvdsDb },
            { "SelvaRaDB_Update_v01.00.009.sql", DataSourceType.HvdsDb },
            { "DataProDB.upgrade_2.00.009.034.publish.sql", DataSourceType.Dpldb }
        };

        static string StoreType(TypeUsage usage)
        {
            var facets = new[] { "MaxLength", "Precision", "Scale" }
                .Where(f => usage.Facets.TryGetValue(f, false, out var facet) && facet.Value != null && !facet.IsUnbounded && !facet.Description.IsConstant)
                .Select(f => usage.Facets[f].Value).ToList();
            return usage.EdmType.Name + (facets.Any() ? $"({string.Join(",", facets)})" : "");
        }

        /// <summary>
        /// The store model (ssdl) in the words of the scripts: columns with type, identity and null,
        /// keys, and (for the SelvaRa model) relations and procedures.
        /// </summary>
        static IEnumerable<string> StoreModel(DbContext ctx)
        {
            var workspace = ((IObjectContextAdapter)ctx).ObjectContext.MetadataWorkspace;
            var container = workspace.GetItems<EntityContainer>(DataSpace.SSpace).Single();
            var tables = container.EntitySets.ToDictionary(s => s.ElementType, s => string.IsNullOrEmpty(s.Table) ? s.Name : s.Table);
            foreach (var table in tables)
            {
                foreach (var column in table.Key.Properties)
                {
                    var identity = column.StoreGeneratedPattern == StoreGeneratedPattern.Identity ? " IDENTITY(1,1)" : "";
                    yield return $"{table.Value}.{column.Name} {StoreType(column.TypeUsage)}{identity} {(column.Nullable ? "NULL" : "NOT NULL")}";
                }
                yield return $"{table.Value} key ({string.Join(", ", table.Key.KeyMembers.Select(k => k.Name))})";
            }
            if (ctx is DataProContext)
            {
                yield break;
            }
            foreach (var constraint in container.AssociationSets.Select(s => s.ElementType.Constraint))
            {
                var cascade = constraint.FromRole.DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : "";
                yield return $"{tables[constraint.ToRole.GetEntityType()]} ({constraint.ToProperties.Single().Name}) references "
                    + $"{tables[constraint.FromRole.GetEntityType()]} ({constraint.FromProperties.Single().Name}){cascade}";
            }
            foreach (var procedure in workspace.GetItems<EdmFunction>(DataSpace.SSpace).Where(f => f.NamespaceName != "SqlServer"))
            {
                yield return $"procedure {procedure.Schema}.{procedure.Name} ({string.Join(", ", procedure.Parameters.Select(p => $"@{p.Name} {p.TypeUsage.EdmType.Name}"))})";
            }
        }

        /// <summary>
        /// The same from a script: the CREATE TABLE statements and foreign keys of the create script,
        /// or the column and relation lists of an upgrade script (which adds what is missing).
        /// </summary>
        static IEnumerable<string> ScriptModel(string text)
        {
            string Column(string table, string column, string definition) => $"{table}.{column} {Regex.Replace(definition, @",\s+", ",")}";
            foreach (Match table in Regex.Matches(text, @"^CREATE TABLE \[dbo\]\.\[(\w+)\] \((.*?)^\);", RegexOptions.Singleline | RegexOptions.Multiline))
            {
                var name = table.Groups[1].Value;
                foreach (Match column in Regex.Matches(table.Groups[2].Value, @"^\s+\[(\w+)\] (.+?),?\r?$", RegexOptions.Multiline))
                {
                    yield return Column(name, column.Groups[1].Value, column.Groups[2].Value);
                }
                var key = Regex.Match(table.Groups[2].Value, @"PRIMARY KEY CLUSTERED \(([^)]*)\)").Groups[1].Value;
                yield return $"{name} key ({key.Replace("[", "").Replace("]", "")})";
            }
            foreach (Match relation in Regex.Matches(text, @"^ALTER TABLE \[dbo\]\.\[(\w+)\] ADD CONSTRAINT \[\w+\] FOREIGN KEY \(\[(\w+)\]\) REFERENCES \[dbo\]\.\[(\w+)\] \(\[(\w+)\]\)( ON DELETE CASCADE)?;", RegexOptions.Multiline))
            {
                var g = relation.Groups;
                yield return $"{g[1]} ({g[2]}) references {g[3]} ({g[4]}){g[5]}";
            }

            var listed = Regex.Matches(text, @"^\(N'(\w+)', N'(\w+)', N'((?:[^']|'')*)', ([01])\)[,;]\r?$", RegexOptions.Multiline).Cast<Match>().ToList();
            foreach (var column in listed)
            {
                yield return Column(column.Groups[1].Value, column.Groups[2].Value, Regex.Replace(column.Groups[3].Value, @" DEFAULT \(.*\)$", ""));
            }
            foreach (var table in listed.Where(c => c.Groups[4].Value == "1").GroupBy(c => c.Groups[1].Value))
            {
                yield return $"{table.Key} key ({string.Join(", ", table.Select(c => c.Groups[2].Value))})";
            }
            foreach (Match relation in Regex.Matches(text, @"^\(N'\w+', N'(\w+)', N'(\w+)', N'(\w+)', N'(\w+)', ([01])\)[,;]\r?$", RegexOptions.Multiline))
            {
                var g = relation.Groups;
                yield return $"{g[1]} ({g[2]}) references {g[3]} ({g[4]}){(g[5].Value == "1" ? " ON DELETE CASCADE" : "")}";
            }

            foreach (Match procedure in Regex.Matches(text, @"^CREATE OR ALTER PROCEDURE \[(\w+)\]\.\[(\w+)\] (.*?)\r?$", RegexOptions.Multiline))
            {
                var parameters = Regex.Matches(procedure.Groups[3].Value, @"(@\w+) (\w+)").Cast<Match>().Select(p => $"{p.Groups[1]} {p.Groups[2]}");
                yield return $"procedure {procedure.Groups[1]}.{procedure.Groups[2]} ({string.Join(", ", parameters)})";
            }
        }

        [Theory]
        [MemberData(nameof(Scripts))]
        public void SchemaScriptsHoldTheStoreModelBothWays(string script, DataSourceType source)
        {
            // Copied where the installer and the server tool read them: SchemaScripts beside the program.
            var text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SchemaScripts", script));
            Assert.StartsWith(":setvar DatabaseName ", text.Split('\n').First(l => l.StartsWith(":")));

            using (var ctx = Create(source))
            {
                var model = StoreModel(ctx).ToList();
                var scripted = ScriptModel(text).ToList();
                Assert.Equal(model.Count, model.Distinct().Count());
                Assert.Equal(scripted.Count, scripted.Distinct().Count());
                Assert.Empty(model.Except(scripted));
                Assert.Empty(scripted.Except(model));
            }
        }

        [Fact]
        public void ReadingsBelowAndAboveTheLimitFitTheirColumns()
        {
            var sample = new SampleResult();
            sample.ConvertLodValues(SelvaRa.Objects.Data.Constants.AnalyzerType.M500, "< 0.03", "> 60", "> 38", false);

            using (var ctx = Create(DataSourceType.HvdsDb))
            {
                var columns = ((IObjectContextAdapter)ctx).ObjectContext.MetadataWorkspace.GetItems<EntityType>(DataSpace.SSpace).Single(t => t.Name == "SampleResult").Properties;
                foreach (var reading in new[] { ("TOC", sample.TOC), ("RCond", sample.RCond), ("TCond", sample.TCond) })
                {
                    var facets = columns[reading.Item1].TypeUsage.Facets;
                    // What SQL Server does with the parameter: an overflow throws.
                    SqlDecimal.ConvertToPrecScale(new SqlDecimal(reading.Item2.Value), (byte)facets["Precision"].Value, (byte)facets["Scale"].Value);
                }
            }
        }
    }
}
