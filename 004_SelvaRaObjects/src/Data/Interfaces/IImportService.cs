/*
 * Import contract: Import takes the files, a time zone and an ImportDataType selection and returns
 * a bool; SetProgressIndicator supplies an ImportProgress and a CancellationToken.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.M9;

namespace SelvaRa.Objects.Data.Interfaces
{
	public interface IImportService
	{
		bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes);
        void SetProgressIndicator(ImportProgress progress, CancellationToken token);
	}
}
