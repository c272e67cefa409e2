using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Services.Database;

namespace SelvaRa.Services.Import
{
    /// <summary>
    /// Checks each analyzer that has automatic import turned on, then imports from the ones whose
    /// live identity matches the stored record.
    /// </summary>
    public class AutoImportService
    {
        public static bool AutoImportAnalyzers(IAggregateProgress<ProgressData> progress, 
            System.Threading.CancellationToken token)
        {
            var imported = false;
            var importFiles = new List<ImportAnalyzer>();
            var data = new AnalyzerDataService(DataSourceType.HvdsDb);
            var analyzers = data.FetchAllAnalyzers().Where(p => p.AutoImportEnabled);

            foreach (var analyzer in analyzers)
            {
                // Analyzers whose stored address does not parse as an IP address are skipped
                // without any log or audit entry.
                var validIp = IPAddress.TryParse(analyzer.IpAddress, out var ip);

                if (validIp)
                {
                    var valid = ValidateIpConnection(ip, analyzer.SerialNumber, analyzer.AnalyzerTypeEnum);
                    if (valid)
                    {
                        ImportAnalyzer item = new ImportAnalyzer(ip, analyzer.SerialNumber,
                            analyzer.AnalyzerTypeEnum);

                        importFiles.Add(item);
                    }
                }
            }

            // The import runs once for all validated analyzers, using the data types saved on the
            // Auto imports page (or the defaults when none are saved).
            if (importFiles.Count() > 0)
            {
                var config = ConfigDataService.FetchDatabaseConfig() ?? ConfigDataService.GetDefaultDatabaseConfig();
                var importService = new ImportServiceController(progress, token);
                bool result = importService.ImportFromAnalyzers(importFiles, (ImportDataType)config.ImportDataTypes, null, true, null);

                if (result)
                {
                    imported = true;
                }
            }

            // The last import time is updated on every run, even when nothing was found or the
            // import failed.
            ConfigDataService.UpdateLastImportTime();
            return imported;
        }

        /// <summary>
        /// Validates that the analyzer at the given address can be reached and matches the expected serial number and type
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="serialNumber"></param>
        /// <param name="type"></param>
        /// <returns>True if all validations pass.</returns>
        private static bool ValidateIpConnection(IPAddress ip, string serialNumber, AnalyzerType type)
        {
            //Check if a connection can be established to the ip address.
            var ping = new Ping();
            // Ping.Send blocks until it gets a reply or times out, so each unreachable analyzer
            // adds its own delay to the run. An unreachable host counts as not found.
            var reply = ping.Send(ip);
            var result = reply.Status == IPStatus.Success;

            ImportAnalyzer analyzer = null;

            if (result == true)
            {
                // Get the Analyzer of the IP Address (if present).
                analyzer = M500ImportService.GetAnalyzerDetails(ip);
            }

            //Check if an analyzer was found at the address.
            if (analyzer == null)
            {
                // Each failure is written both to the error log and to the audit trail.
                AppErrorDataService.LogAutoImportNotFoundError(ip.ToString(), EnumNames.GetName(type), serialNumber);
                string message = string.Format(DsResources.AppError_AutoImportDeviceNotFound, ip.ToString(), EnumNames.GetName(type), serialNumber);

                DsAuditTrail.Add(DsAuditEvent.AutoImportDeviceNotFound, null, message, null, null, null, DateTimeOffset.Now);

                return false;
            }
            else if (serialNumber != analyzer.SerialNumber || type != analyzer.Type) //Check whether the device found is what the SelvaRa Analyzer table expects
            {
                AppErrorDataService.LogAutoImportMismatchError(EnumNames.GetName(analyzer.Type), analyzer.SerialNumber, ip.ToString(), EnumNames.GetName(type), serialNumber);
                string message = string.Format(DsResources.AppError_AutoImportDeviceMismatch, EnumNames.GetName(analyzer.Type), analyzer.SerialNumber, ip.ToString(), EnumNames.GetName(type), serialNumber);
                DsAuditTrail.Add(DsAuditEvent.AutoImportDeviceMismatch, null, message, null, null, null, DateTimeOffset.Now);

                return false;
            }

            return true;
        }
    }
}
