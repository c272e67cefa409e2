/*
 * Records electronic signatures against protocol results, sample result reports and audit trail
 * reports, and counts the signatures already stored for each. Each counting overload passes a
 * query that narrows Signatures to one parent record's id into a private helper. That helper can
 * narrow further by signer name and source, and it returns -1 on any failure. Each sign method
 * builds a Signature through CreateSignature, attaches the parent id and builds a matching audit
 * entry with the same timestamp. It then hands both to SaveSignature, which stores them with a
 * single SaveChanges call. SaveSignatures bulk-adds a list and rethrows errors instead of
 * returning a status.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Export;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SelvaRa.Services.DataAccess;
using SelvaRa.Library.Logging;

namespace SelvaRa.Services.Database
{
    public static class SignatureDataService
    {
        /// <summary>
        /// Builds the count on IQueryable, so the optional filters compose lazily and only Count()
        /// runs against the database, inside this context's lifetime.
        /// </summary>
        private static int FetchSignatureCount(
            Func<HVDSContext, IQueryable<Signature>> initialFilter,
            User user = null,
            SignatureSource? source  = null)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext())
                {
                    // The filter is called with the freshly created context, so the queryable it
                    // returns belongs to this context and must be counted before the using block
                    // disposes it.
                    var filteredSignatures = initialFilter(ctx);
                    // A null user counts every signer. Otherwise matching is on the FullName text,
                    // not on any user id.
                    if (user != null)
                    {
                        filteredSignatures = filteredSignatures
                            .Where(p => p.FullName == user.FullName);
                    }

                    // SourceType is stored as an int, so the enum is compared by its numeric
                    // value. A null source counts signatures from every source.
                    if (source != null)
                    {
                        filteredSignatures = filteredSignatures
                            .Where(p => p.SourceType == (int)source);
                    }

                    return filteredSignatures.Count();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("Signature");
                Log.Error($"Error fetching signatures count", ex);
                // Returning -1 lets callers tell a failed query apart from a parent that has zero
                // signatures.
                return -1;
            }
        }

        /// <summary>
        /// The public overloads differ only in which parent id column they filter on. All of them
        /// share the user and source filters.
        /// </summary>
        public static int FetchSignatureCount(ProtocolResult protocol, User user = null, SignatureSource? source = null)
        {
            return FetchSignatureCount(
                ctx => ctx.Signatures.Where(p => p.ProtocolResultId == protocol.ProtocolResultId),
                user,
                source);
        }

        public static int FetchSignatureCount(SampleResultReport report, User user = null, SignatureSource? source = null)
        {
            return FetchSignatureCount(
                ctx => ctx.Signatures.Where(p => p.SampleResultReportId == report.SampleResultReportId),
                user,
                source);
        }

        public static int FetchSignatureCount(AuditTrailReport protocol, User user = null, SignatureSource? source = null)
        {
            return FetchSignatureCount(
                ctx => ctx.Signatures.Where(p => p.AuditTrailReportId == protocol.AuditTrailReportId),
                user,
                source);
        }

        /// <summary>
        /// Adds the whole list in one SaveChanges call. Unlike SaveSignature, it logs the failure
        /// and then rethrows it to the caller.
        /// </summary>
        internal static void SaveSignatures(List<Signature> signatures)
        {
            try
            {
                using (var hvCtx = DataServiceUtil.CreateHvContext())
                {
                    hvCtx.Signatures.AddRange(signatures);
                    hvCtx.SaveChanges();
                }
            }
            catch (Exception)
            {
                AppErrorDataService.LogAddOrUpdateError("Signature");
                throw;
            }
        }

        private static Signature CreateSignature(User signer, SignatureActionType action, string reason, string comment)
        {
            // A null comment becomes the localized not-available text, and the sign methods copy
            // this substituted value into the audit entry.
            comment = comment ?? DsResources.Summary_NotAvailable;
            // Timestamp is the local time at creation. The sign methods pass this same value to
            // the audit entry, so both records carry an identical time.
            return new Signature
            {
                Timestamp = DateTimeOffset.Now,
                FullName = signer.FullName,
                Action = (int)action,
                Reason = reason,
                Comment = comment,
                SourceType = (int) SignatureSource.SelvaRa,
                ImageId = signer.ImageId
            };
        }

        private static bool SaveSignature(Signature signature, AppAudit audit)
        {
            try
            {
                using (var hvCtx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true, true))
                {
                    hvCtx.AppAudits.Add(audit);
                    hvCtx.Signatures.Add(signature);
                    // The audit row and the signature are both added before one SaveChanges call,
                    // so they are saved together. The update event is raised only after that call
                    // succeeds.
                    hvCtx.SaveChanges();
                    EventBus.OnDsAuditTrailUpdated(null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("Signature");
                Log.Error($"Error saving signature", ex);
                // Failures are logged and reported as false rather than thrown.
                return false;
            }
        }

        public static bool SignProtocol(ProtocolResult protocol, User signer, SignatureActionType action, string reason, string comment)
        {
            // Only the parent record is checked here. A null signer fails later inside
            // CreateSignature when its FullName is read.
            if (protocol == null) throw new ArgumentNullException(nameof(protocol));
            var signature = CreateSignature(signer, action, reason, comment);
            signature.ProtocolResultId = protocol.ProtocolResultId;
            var dsAudit = DsAuditTrail.Create(DsAuditEvent.SignProtocol, signer, protocol.Name, null, null, signature.Comment,
                timestamp: signature.Timestamp);
            return SaveSignature(signature, dsAudit);
        }

        public static bool SignSampleResultsReport(SampleResultReport report, User signer, SignatureActionType action, string reason, string comment)
        {
            if (report == null) throw new ArgumentNullException(nameof(report));
            var signature = CreateSignature(signer, action, reason, comment);
            signature.SampleResultReportId = report.SampleResultReportId;
            // The audit description is the report's formatted creation time, then " - ", then the
            // report name.
            var timestamp = DateFormatter.ToTimestamp(report.CreatedOn);
            var dsAudit = DsAuditTrail.Create(DsAuditEvent.SignSampleReport, signer, timestamp + " - " + report.Name, null, null, signature.Comment,
                timestamp: signature.Timestamp);
            return SaveSignature(signature, dsAudit);
        }

        public static bool SignAuditTrailReport(AuditTrailReport report, User signer, SignatureActionType action, string reason, string comment)
        {
            if (report == null) throw new ArgumentNullException(nameof(report));
            var signature = CreateSignature(signer, action, reason, comment);
            signature.AuditTrailReportId = report.AuditTrailReportId;
            var timestamp = DateFormatter.ToTimestamp(report.CreatedOn);
            // Builds the description the same way as for sample reports, but logs it under the
            // audit-report signing event.
            var dsAudit = DsAuditTrail.Create(DsAuditEvent.SignAuditReport, signer, timestamp + " - " + report.Name, null, null, signature.Comment,
                timestamp: signature.Timestamp);
            return SaveSignature(signature, dsAudit);
        }
    }
}
