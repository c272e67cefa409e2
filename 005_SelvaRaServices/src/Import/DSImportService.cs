/*
 * Provides an import service whose Import override always throws NotSupportedException, so any
 * file list passed to it fails immediately.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;

namespace SelvaRa.Services.Import
{
    public class DSImportService : ImportServiceBase
    {
        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            throw new NotSupportedException("SelvaRa Imports are not supported.");
        }
    }
}
