/*
 * Builds a device audit-trail export: a fixed "SelvaRa Elite" title for the DocumentProvider
 * header and a DeviceAuditRowProvider over the entries.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Services.Export.Providers;
using System;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Documents
{
    public class DeviceAuditTrailExport : DocumentProvider
    {
        public DeviceAuditTrailExport(IEnumerable<DeviceAudit> auditTrail, IEnumerable<string> filters, DateTime? timestamp = null)
            : base("SelvaRa Elite " + DsResources.Export_DeviceAuditTrail, filters, timestamp)
        {
            ContentRows = new DeviceAuditRowProvider(auditTrail);
        }
    }
}
