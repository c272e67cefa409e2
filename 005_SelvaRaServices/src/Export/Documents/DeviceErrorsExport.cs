/*
 * Builds a device error history export: a fixed "SelvaRa Elite" title for the header and a
 * DeviceErrorRowProvider over the errors.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Services.Export.Providers;
using System;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Documents
{
    public class DeviceErrorsExport : DocumentProvider
    {
        public DeviceErrorsExport(IEnumerable<DeviceErrorHistory> errors, IEnumerable<string> filters, DateTime? timestamp = null)
            : base("SelvaRa Elite " + DsResources.Export_DeviceErrorHistory, filters, timestamp)
        {
            ContentRows = new DeviceErrorRowProvider(errors);
        }
    }
}
