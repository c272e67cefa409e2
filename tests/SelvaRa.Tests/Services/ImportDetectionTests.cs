using System;
using System.IO;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Tests.Library;
using SelvaRa.ViewModels.Data;
using Xunit;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// What the import dialog learns of a picked file, through FileDetectionService, and how the choices made there
    /// carry into the import and its results.
    /// </summary>
    public class ImportDetectionTests
    {
        [Fact]
        public void AnM500FileIsImportedWhenItsGroupOrAllIsTicked()
        {
            var utilities = new M500ImportUtilities();
            var names = new[] { "Grab_v104.enc", "Result_v104.enc", "Errors_v103.enc", "TOC_Zero_v101.enc" };

            Assert.Equal(new[] { "Errors_v103.enc" }, utilities.GetFilteredFilenames(names, ImportDataType.Error_History));
            Assert.Equal(new[] { "Grab_v104.enc", "Result_v104.enc" }, utilities.GetFilteredFilenames(names, ImportDataType.Data_History));
            Assert.Equal(names, utilities.GetFilteredFilenames(names, ImportDataType.All));
        }

        [Fact]
        public void AFileTheServiceFoundEmptyIsReportedAsEmpty()
        {
            var file = new ImportFile("Errors_v103.enc") { ImportResult = new ImportResult(true, ImportAction.Empty) };
            var result = new ImportResultsDailogVM.ImportFileResultVM(file);

            Assert.Equal(DsResources.ImportResult_EmptyFile, result.Error);
            Assert.True(result.NotExecuted);
        }
    }
}
