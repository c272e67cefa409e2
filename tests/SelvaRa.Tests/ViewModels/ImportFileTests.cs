using System.IO;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.ViewModels.Data;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
using Xunit;

namespace SelvaRa.Tests.ViewModels
{
    public class ImportFileTests
    {
        [Fact]
        public void AReadableFileIsAcceptedAndAnUnreadableOneShowsItsErrors()
        {
            var path = Path.GetTempFileName();
            try
            {
                var good = new ImportFileVM(new ImportFile(path) { SourceType = ImportSourceType.M500_Single_File, AnalyzerType = AnalyzerType.M500 });
                Assert.False(good.HasErrors);

                var unreadable = new ImportFileVM(new ImportFile(path) { SourceType = ImportSourceType.M500_Zip, AnalyzerType = AnalyzerType.M500, SourceTypeError = "Cannot read" });
                Assert.Equal(new object[] { "Cannot read" }, ErrorsOf.Property(unreadable, nameof(unreadable.SelectedSourceType)));
                Assert.Empty(ErrorsOf.Property(unreadable, nameof(unreadable.FilePath)));

                var missing = new ImportFileVM(new ImportFile(path + ".gone"));
                Assert.NotEmpty(ErrorsOf.Property(missing, nameof(missing.FilePath)));
                Assert.NotEmpty(ErrorsOf.Property(missing, nameof(missing.SelectedSourceType)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FilesOfOneAnalyzerTakeTheTypeOfItsSavedAnalyzerOrOfEachOther()
        {
            var path = Path.GetTempFileName();
            try
            {
                var saved = new Analyzer { SerialNumber = "SN1", AnalyzerTypeEnum = AnalyzerType.M9e, Verified = true };
                var sync = new ImportFileAnalyzerSynchronizer(new[] { saved });

                var known = new ImportFileVM(new ImportFile(path) { SourceType = ImportSourceType.M9_DB, AnalyzerType = AnalyzerType.M9, AnalyzerSerialNumber = "SN1" });
                known.ConnectSynchronizer(sync);
                Assert.Equal(AnalyzerType.M9e, known.SelectedAnalyzerType.Value);
                Assert.False(known.CanEditAnalyzerType);

                var first = new ImportFileVM(new ImportFile(path) { SourceType = ImportSourceType.M9_DB, AnalyzerType = AnalyzerType.M9, AnalyzerSerialNumber = "SN2" });
                var second = new ImportFileVM(new ImportFile(path) { SourceType = ImportSourceType.M9_Archive, AnalyzerType = AnalyzerType.M9, AnalyzerSerialNumber = "SN2" });
                first.ConnectSynchronizer(sync);
                second.ConnectSynchronizer(sync);
                Assert.True(first.CanEditAnalyzerType);

                first.SelectedAnalyzerType = first.AvailableAnalyzerTypes.Single(p => p.Value == AnalyzerType.M5310C);
                Assert.Equal(AnalyzerType.M5310C, second.SelectedAnalyzerType.Value);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
