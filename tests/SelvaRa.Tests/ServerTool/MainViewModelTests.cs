using System;
using System.Linq;
using DSEServerTool;
using Xunit;

namespace SelvaRa.Tests.ServerTool
{
    /// <summary>
    /// The rules of the server tool that run without WPF: MainViewModel itself needs a window.
    /// </summary>
    public class MainViewModelTests
    {
        [Theory]
        [InlineData(@"D:\Backups\hvdsdb_backup_20240131_101500.bak", true)]
        [InlineData(@"D:\Backups\hvdsdb_backup_20240131_101500.BAK", false)]
        [InlineData(@"D:\Backups\hvdsdb_20240131.bak", false)]
        [InlineData(@"D:\Backups\hvdsdb_backup_20240131.zip", false)]
        public void ARestoreTakesOnlyASelvaRaBackupFile(string path, bool accepted)
        {
            Assert.Equal(accepted, MainViewModel.IsBackupFile(path));
        }

        [Fact]
        public void AnUnsetOrOldArchiveDateStartsAtToday()
        {
            var saved = new DateTime(2023, 5, 17, 14, 35, 0);
            Assert.Equal(saved, MainViewModel.StartingArchiveDate(saved));
            Assert.Equal(DateTime.Today, MainViewModel.StartingArchiveDate(new DateTime(2020, 12, 31)).Date);
            Assert.Equal(DateTime.Today, MainViewModel.StartingArchiveDate(DateTime.MinValue).Date);
        }

        [Fact]
        public void OnlySuccessExitsWithZeroAndEachFailureHasItsOwnCode()
        {
            var codes = Enum.GetValues(typeof(MainViewModel.ExitCode)).Cast<MainViewModel.ExitCode>().ToList();
            Assert.Equal(0, (int)MainViewModel.ExitCode.Successful);
            Assert.Equal(codes.Count, codes.Select(c => (int)c).Distinct().Count());
            Assert.All(codes.Where(c => c != MainViewModel.ExitCode.Successful && c != MainViewModel.ExitCode.Restart), c => Assert.True((int)c < 0));
        }
    }
}
