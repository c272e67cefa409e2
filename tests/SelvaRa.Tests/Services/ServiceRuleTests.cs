using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using OfficeOpenXml;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Scheduling;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.DataGuard.Audit;
using SelvaRa.Services.Export;
using SelvaRa.Services.Export.Providers;
using SelvaRa.Services.Report;
using SelvaRa.Services.Search;
using SelvaRa.Services.Search.Filters;
using SelvaRa.Services.Sql;
using SelvaRa.Services.Validation;
using SelvaRa.Tests.Library;
using SelvaRa.Tests.ViewModels;
using Xunit;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// The rules the export, report, data guard, scheduling and search jobs rest on.
    /// </summary>
    public class ServiceRuleTests
    {
        private class Rows : RowProvider
        {
            private readonly Row[] _rows;
            public Rows(params Row[] rows) { _rows = rows; }
            public override IEnumerator<Row> GetEnumerator() => ((IEnumerable<Row>)_rows).GetEnumerator();
        }

        private static Row MakeRow(params Cell[] cells)
        {
            var row = new CustomRow();
            foreach (var cell in cells) row.Add(cell);
            return row;
        }

        private static readonly Rows Sample = new Rows(
            MakeRow(new Cell("Sample", CellStyle.Header), new Cell("TOC", CellStyle.Header), new Cell("Reps", CellStyle.Header)),
            MakeRow(new Cell("Rinse, \"A\"" + Environment.NewLine + "line 2", CellDataType.Text), new Cell("2", CellDataType.Double), new Cell("3", CellDataType.Integer)),
            MakeRow(new Cell(null), new Cell("n/a", CellDataType.Double), new Cell("\tx", CellDataType.Integer)));

        [Fact]
        public void TextAndCsvWritersKeepEachRowOnOneLine()
        {
            using (var text = new TempFile())
            using (var csv = new TempFile())
            {
                TextExportService.WriteFile(Sample, text.Path);
                CsvExportService.WriteFile(Sample, csv.Path);

                Assert.Equal(new[] { "Sample\tTOC\tReps", "Rinse, \"A\", line 2\t2\t3", "---\tn/a\t x" }, File.ReadAllLines(text.Path));
                Assert.Equal(new[] { "Sample,TOC,Reps", "\"Rinse, \"\"A\"\"", "line 2\",2,3", "---,n/a,\tx" }, File.ReadAllLines(csv.Path));
            }
        }

        [Fact]
        public void ExcelWriterTypesItsCellsAndSavesOnDispose()
        {
            using (var file = new TempFile())
            {
                var path = file.Path + ".xlsx";
                try
                {
                    ExcelExportService.WriteFile(Sample, path, "Results", "Lab Inc", "Samples");
                    using (var package = new ExcelPackage(new FileInfo(path)))
                    {
                        Assert.Equal(("Results", "Lab Inc"), (package.Workbook.Properties.Title, package.Workbook.Properties.Company));
                        var sheet = package.Workbook.Worksheets["Samples"];
                        Assert.True(sheet.Cells[1, 1].Style.Font.Bold);
                        Assert.False(sheet.Cells[2, 1].Style.Font.Bold);
                        Assert.Equal("@", sheet.Cells[2, 1].Style.Numberformat.Format);
                        Assert.Equal(2d, sheet.Cells[2, 2].Value);
                        Assert.Equal(3, Convert.ToInt32(sheet.Cells[2, 3].Value));
                        // A value that does not parse is written as it is.
                        Assert.Equal("n/a", sheet.Cells[3, 2].Value);
                        Assert.False(sheet.Protection.IsProtected);
                    }
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void PdfIsEncryptedInPlaceAndOpensOnlyWithItsPassword()
        {
            using (var full = new TempFile())
            using (var readOnly = new TempFile())
            {
                foreach (var path in new[] { full.Path, readOnly.Path })
                {
                    var document = new PdfDocument();
                    document.AddPage();
                    document.Save(path);
                }

                Assert.True(PdfService.EncryptPdf(full.Path, "s3cret", EncryptionMode.Full));
                Assert.ThrowsAny<Exception>(() => PdfReader.Open(full.Path, PdfDocumentOpenMode.Import));
                Assert.Equal(1, PdfReader.Open(full.Path, "s3cret", PdfDocumentOpenMode.Import).PageCount);

                // ReadOnly sets only the owner password: the file opens, and changing it needs the password.
                Assert.True(PdfService.EncryptPdf(readOnly.Path, "s3cret", EncryptionMode.ReadOnly));
                Assert.Equal(1, PdfReader.Open(readOnly.Path, PdfDocumentOpenMode.Import).PageCount);
                Assert.ThrowsAny<Exception>(() => PdfReader.Open(readOnly.Path, PdfDocumentOpenMode.Modify));
                Assert.Equal(1, PdfReader.Open(readOnly.Path, "s3cret", PdfDocumentOpenMode.Modify).PageCount);

                Assert.False(PdfService.EncryptPdf(full.Path + ".missing", "s3cret", EncryptionMode.Full));
            }
        }

        [Fact]
        public void AnAnalyzerErrorExportWithPdfDisabledOffersNoPdfFormat()
        {
            ActiveSettings.Initialize(new SettingsService(), new SecureString());
            var offered = ExportFormat.None;
            EventHandler<ExportOptionDialogEventArgs> select = (sender, e) => offered = e.FormatMask;
            DialogEventBus.SelectExportOptionsRequested += select;
            try
            {
                ExportServiceFacade.ExportDeviceErrorHistory(new DeviceErrorHistory[0], new string[0], 0, null, null, true, null);
            }
            finally
            {
                DialogEventBus.SelectExportOptionsRequested -= select;
            }

            Assert.Equal(ExportFormat.Csv, offered & (ExportFormat.Csv | ExportFormat.Pdf | ExportFormat.PdfEncrypted));
        }

        [Fact]
        public void APageThatFailsToLoadEndsTheEnumerationWithItsError()
        {
            var pages = new PagedItemProvider<AppAudit>(10, (index, size) => throw new TimeoutException());
            var read = Task.Run(() => pages.ToList());
            Assert.Same(read, Task.WhenAny(read, Task.Delay(TimeSpan.FromSeconds(10))).Result);
            Assert.IsType<TimeoutException>(read.Exception.InnerException);
        }

        [Fact]
        public void RowCrcCoversEveryColumnButTheKeyAndTheCrcAndChecksNavigations()
        {
            var audit = new AppAudit { AppAuditId = 4, ActionId = 7, FullName = "Jo", Details = "Import", Timestamp = new DateTimeOffset(2024, 3, 5, 14, 0, 0, TimeSpan.Zero) };
            CrcObjectService.UpdateObjectCrc(audit);
            Assert.Equal(CrcObjectService.CalculateObjectCrc(audit), audit.Crc);
            Assert.True(CrcObjectService.VerifyObjectCrc(audit).IsValid);

            audit.AppAuditId = 5;
            Assert.True(CrcObjectService.VerifyObjectCrc(audit).IsValid);
            audit.Details = "Export";
            var failed = CrcObjectService.VerifyObjectCrc(audit);
            Assert.False(failed.IsValid);
            Assert.Equal("AppAudit", failed.FailedTable);

            var vial = new VialResult { SampleName = "Rinse" };
            var protocol = new ProtocolResult { Name = "Cal" };
            protocol.VialResults.Add(vial);
            CrcObjectService.UpdateObjectCrc(vial);
            CrcObjectService.UpdateObjectCrc(protocol);
            Assert.True(CrcObjectService.VerifyObjectCrcs(new[] { protocol }, new[] { "VialResults" }).IsValid);
            vial.SampleName = "Blank";
            Assert.True(CrcObjectService.VerifyObjectCrcs(new[] { protocol }).IsValid);
            Assert.Equal("VialResult", CrcObjectService.VerifyObjectCrcs(new[] { protocol }, new[] { "VialResults" }).FailedTable);
        }

        private static ScheduleInfo Backup(bool enabled, int? interval, DateTimeOffset? start, DateTimeOffset? lastRun = null)
        {
            var info = new ScheduleInfo(DataProcessingType.Backup);
            info.FillFromBackupSettings(new DatabaseConfig { AutoBackupEnabled = enabled, BackupInterval = interval, BackupStartDate = start, LastAutoBackupAttempt = lastRun });
            return info;
        }

        private static DateTimeOffset Day(int day, int hour = 0) => new DateTimeOffset(2024, 1, day, hour, 0, 0, TimeSpan.Zero);

        [Theory]
        [InlineData(10, 15)]
        [InlineData(15, 15)]
        [InlineData(16, 22)]
        [InlineData(1, 1)]
        public void NextRunIsTheFirstIntervalStepFromTheStartNotBeforeNow(int today, int expected)
        {
            Assert.Equal(Day(expected, 8), Backup(true, 7, Day(1, 8)).NextScheduledDate(Day(today)));
        }

        [Fact]
        public void ScheduleRulesNeedScheduleDataAndTellAMissedRun()
        {
            Assert.Null(Backup(false, 7, Day(1)).NextScheduledDate(Day(10)));
            Assert.Null(Backup(true, null, Day(1)).NextScheduledDate(Day(10)));

            Assert.True(Backup(true, 7, Day(1), lastRun: Day(1)).LastScheduleNotRun(Day(10)));
            Assert.False(Backup(true, 7, Day(1), lastRun: Day(8)).LastScheduleNotRun(Day(10)));
            Assert.True(Backup(true, 7, Day(1), lastRun: Day(1)).RequiresOnDemand(Day(10)));

            var info = Backup(true, 7, Day(1));
            Assert.True(info.IsReadyToSchedule(60, Day(14, 23)));
            Assert.False(info.IsReadyToSchedule(60, Day(14, 22)));
            info.IsScheduled = true;
            Assert.False(info.IsReadyToSchedule(60, Day(14, 23)));
            Assert.Equal(new TimeSpan(1, 0, 0), AgentSchedulingUtils.CalculateDueTime(Day(15), Day(14, 23)));
            Assert.Null(AgentSchedulingUtils.CalculateDueTime(Day(14), Day(14, 23)));
        }

        [Fact]
        public void GeographicNamesAreUniqueIgnoringCaseAndSerialsWithinTheirFamily()
        {
            var lab = new Location { Description = "Lab 1" };
            var locations = new[] { lab, new Location { Description = "Lab 2" } };
            Assert.True(GeographicValidation.ValidateLocationName("Lab 1", lab, locations, out _));
            Assert.False(GeographicValidation.ValidateLocationName("LAB 2", lab, locations, out var errors));
            Assert.Single(errors);
            Assert.False(GeographicValidation.ValidateLocationName(new string('x', 41), null, locations, out _));
            Assert.False(GeographicValidation.ValidateSiteName("", null, new Site[0], out _));
            Assert.False(GeographicValidation.ValidateRegionName("north", null, new[] { new Region { Description = "North" } }, out _));

            var m9 = new Analyzer { AnalyzerTypeId = (int)AnalyzerType.M9, SerialNumber = "1234" };
            var analyzers = new[] { m9 };
            Assert.False(GeographicValidation.ValidateAnalyzerIsUnique(AnalyzerType.M9, "1234", null, analyzers, out var error));
            Assert.NotNull(error);
            // Another type of the same family is allowed, with a warning.
            Assert.True(GeographicValidation.ValidateAnalyzerIsUnique(AnalyzerType.M9e, "1234", null, analyzers, out error));
            Assert.NotNull(error);
            Assert.True(GeographicValidation.ValidateAnalyzerIsUnique(AnalyzerType.M500, "1234", null, analyzers, out error));
            Assert.Null(error);
            Assert.True(GeographicValidation.ValidateAnalyzerIsUnique(AnalyzerType.M9, "1234", m9, analyzers, out _));

            Assert.True(GeographicValidation.ValidateSerialNumber("0042", out _));
            Assert.False(GeographicValidation.ValidateSerialNumber("42", out _));
            Assert.False(GeographicValidation.ValidateAnalyzerType(AnalyzerType.None, out _));
            Assert.False(GeographicValidation.ValidateAnalyzerType(AnalyzerType.Dynamic, out _));
            Assert.False(GeographicValidation.ValidateAnalyzerType((AnalyzerType)999, out _));
            Assert.True(GeographicValidation.ValidateAnalyzerType(AnalyzerType.M500, out _));
        }

        private static readonly AppAudit[] Audits =
        {
            new AppAudit { ActionId = 1, FullName = "Jo", Details = "Import of M9", Timestamp = new DateTimeOffset(2024, 3, 4, 23, 0, 0, TimeSpan.Zero) },
            new AppAudit { ActionId = 2, FullName = "Al", Details = "Export", Timestamp = new DateTimeOffset(2024, 3, 5, 9, 0, 0, TimeSpan.Zero) },
            new AppAudit { ActionId = 3, FullName = "Jo", Details = "Login", Timestamp = new DateTimeOffset(2024, 3, 6, 0, 0, 0, TimeSpan.Zero) },
        };

        private static int[] Search(SearchFilter filter) => SearchUtils.ApplyFilter(Audits.AsQueryable(), filter).Select(a => a.ActionId).ToArray();

        private static readonly DateTimeOffset March5 = new DateTimeOffset(2024, 3, 5, 0, 0, 0, TimeSpan.Zero);

        public static IEnumerable<object[]> SearchCases() => new[]
        {
            new object[] { new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.BETWEEN, 2, 3), new[] { 2, 3 } },
            new object[] { new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.OUTSIDE, 2, 2), new[] { 1, 3 } },
            new object[] { new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.IS_CONTAINED, new[] { 1, 3 }), new[] { 1, 3 } },
            new object[] { new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.IS_NOT_CONTAINED, new[] { 1, 3 }), new[] { 2 } },
            new object[] { new SearchFilter(AppAuditPropertyType.Timestamp, SearchComparisonType.EQU, March5), new[] { 2 } },
            new object[] { new SearchFilter(AppAuditPropertyType.Timestamp, SearchComparisonType.GRT, March5), new[] { 3 } },
            new object[] { new SearchFilter(AppAuditPropertyType.Timestamp, SearchComparisonType.LEQ, March5), new[] { 1, 2 } },
            new object[] { new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.GRT, 1).And(new SearchFilter(AppAuditPropertyType.Timestamp, SearchComparisonType.LEQ, March5)), new[] { 2 } },
            new object[] { new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.EQU, 1).Or(new SearchFilter(AppAuditPropertyType.Timestamp, SearchComparisonType.GRT, March5)), new[] { 1, 3 } },
            new object[] { new SearchFilter(AppAuditPropertyType.FullName, SearchComparisonType.NEQ, null), new[] { 1, 2, 3 } },
        };

        [Theory]
        [MemberData(nameof(SearchCases))]
        public void SearchFiltersBecomeQueryConditions(SearchFilter filter, int[] expected)
        {
            Assert.Equal(expected, Search(filter));
        }

        private static int[] Filter(params IQueryableFilter<AppAudit>[] filters) =>
            FilterUtils.ApplyFilters(Audits.AsQueryable(), filters).Select(a => a.ActionId).ToArray();

        [Fact]
        public void FilterObjectsCombineLeftToRightAndGroupsNest()
        {
            Expression<Func<AppAudit, int>> action = a => a.ActionId;
            var jo = new PropertyFilter<AppAudit>(AppAuditPropertyType.FullName, SearchComparisonType.EQU, "Jo");
            Assert.Equal(new[] { 1, 3 }, Filter(jo));
            Assert.Equal(new[] { 3 }, Filter(jo, new ExpressionFilter<AppAudit>(action, SearchComparisonType.GRT, 1)));
            Assert.Equal(new[] { 1, 2, 3 }, Filter(jo, new ExpressionInFilter<AppAudit, int>(action, new[] { 2 }, OperatorType.OR)));
            Assert.Equal(new[] { 2, 3 }, Filter(new ExpressionInFilter<AppAudit, int>(action, new List<int> { 2, 3 }),
                new FilterGroup<AppAudit>(OperatorType.AND, new PropertyFilter<AppAudit>("FullName", SearchComparisonType.EQU, "Al"),
                    new PropertyFilter<AppAudit>(AppAuditPropertyType.FullName, SearchComparisonType.EQU, "Jo", OperatorType.OR))));
            Assert.Equal(new[] { 1, 2, 3 }, Filter(new FilterGroup<AppAudit>(OperatorType.AND)));
            Assert.Equal(new[] { 2 }, Filter(new PropertyFilter<AppAudit>(AppAuditPropertyType.Timestamp, SearchComparisonType.EQU, March5)));
            Assert.Equal(new[] { 1 }, Filter(new PropertyFilter<AppAudit>(AppAuditPropertyType.Timestamp, SearchComparisonType.LES, March5)));
        }

        [Fact]
        public void AWholeNumberOfAnotherTypeFiltersANumericMemberByItsValue()
        {
            var samples = new[] { new SampleResult { SampleResultId = 1, TOC = 0.5m }, new SampleResult { SampleResultId = 2, TOC = 2m } };
            var filters = new[] { new PropertyFilter<SampleResult>(SampleResultPropertyType.TOC, SearchComparisonType.GRT, 1) };
            Assert.Equal(new long[] { 2 }, FilterUtils.ApplyFilters(samples.AsQueryable(), filters).Select(p => p.SampleResultId));
            Assert.Equal(new[] { 3 }, Filter(new PropertyFilter<AppAudit>(AppAuditPropertyType.ActionId, SearchComparisonType.GRT, 2L)));
        }

        [Fact]
        public void AnActivationFileWhoseSignatureDoesNotVerifyIsRefused()
        {
            var document = "{\"FormatVersion\":1,\"ServerType\":0,\"Features\":[]}";
            var forged = document + Convert.ToBase64String(new byte[128]);
            Assert.Equal(172, forged.Length - document.Length);
            Assert.Equal(ActivationKeyService.VerifyAndParseResult.Invalid, ActivationKeyService.VerifyAndParseActivations(forged, out var activations));
            Assert.Null(activations);
            Assert.Equal(ActivationKeyService.VerifyAndParseResult.Invalid, ActivationKeyService.VerifyAndParseActivations(document, out _));

            using (var file = new TempFile(Encoding.UTF8.GetBytes(forged)))
            using (var key = new TempFile(Encoding.UTF8.GetBytes("<RSAKeyValue><Modulus>AAAA</Modulus></RSAKeyValue>")))
            {
                Assert.True(ActivationKeyService.IsPossibleActivationFile(file.Path));
                Assert.False(ActivationKeyService.IsPossibleRsaKeyFile(file.Path));
                Assert.True(ActivationKeyService.IsPossibleRsaKeyFile(key.Path));
                Assert.False(ActivationKeyService.IsPossibleActivationFile(key.Path));
            }
        }

        [Theory]
        [InlineData(AccessLevelType.Region)]
        [InlineData(AccessLevelType.Site)]
        [InlineData(AccessLevelType.Location)]
        [InlineData(AccessLevelType.Analyzer)]
        public void AnAccessItemUntickedAndTickedAgainIsKept(AccessLevelType level)
        {
            var item = new UserAccessLevelItem { UserAccessLevelItemId = 4, RegionId = 1, SiteId = 1, LocationId = 1, AnalyzerId = 1 };
            var user = new User { AccessLevelType = (int)level };
            user.UserAccessLevelItems.Add(item);
            var service = new UserAccessLevelService(user);
            service.SetSelectedOptions(new int[0]);
            Assert.True(item.IsMarkedForDeletion);
            service.SetSelectedOptions(new[] { 1 });
            Assert.False(item.IsMarkedForDeletion);
            Assert.Equal(new[] { 1 }, service.GetSelectedOptionIds());
        }

        [Fact]
        public void DisablingTwoSidedPrintingIsAuditedAsNotAllowed()
        {
            var disabled = new AppSettings();
            disabled.PrintOptions.IsTwoSidedPrintingDisabled = true;
            var audit = new AppSettingsAuditFactory().GetAudits(new AppSettings(), disabled, true, null, null, null).Single();
            Assert.EndsWith(bool.FalseString, audit.NewValue);
        }

        [Fact]
        public void ARolePermissionRemovedAndAssignedAgainIsKept()
        {
            var saved = new UserRolePermission { UserRolePermissionId = 4, PermissionTypeId = (int)Permission.AddUser };
            var role = new UserRole();
            role.UserRolePermissions.Add(saved);
            UserRoleDataService.SetPermissions(role, new Permission[0]);
            Assert.True(saved.IsMarkedForDeletion);
            UserRoleDataService.SetPermissions(role, new[] { Permission.AddUser });
            Assert.False(saved.IsMarkedForDeletion);
            Assert.Single(role.UserRolePermissions);
        }

        [Fact]
        public void ABackupWithNoFolderGoesToTheDefaultFolder()
        {
            var path = (string)typeof(DseDatabaseService).GetMethod("GetBackupFilePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { null, "hvdsdb_archive", "", "arc" });
            Assert.StartsWith("hvdsdb_archive_", Path.GetFileName(path));
            Assert.EndsWith(".arc", path);
        }

        [Theory]
        [InlineData(false, 30, 400, false, false)]
        [InlineData(true, 30, 29, false, false)]
        [InlineData(true, 30, 30, false, true)]
        [InlineData(false, 30, 0, true, true)]
        public void PasswordExpiresAfterTheConfiguredDaysOrWhenForced(bool enabled, int days, int age, bool forced, bool expired)
        {
            var user = new User { PasswordChangedDate = DateTimeOffset.Now.AddDays(-age).AddMinutes(-1), ForcePasswordExpiration = forced };
            var config = new DataGuardConfig { PasswordExpirationEnabled = enabled, PasswordExpirationDays = days };
            Assert.Equal(expired, new PasswordService().IsPasswordExpired(user, config));
        }
    }
}
