/*
 * Create builds an AppAudit record from an audit event plus optional signer, details, values,
 * comments and timestamp, and Add builds one the same way and hands it to AuditDataService to
 * save.
 */
using System;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;

namespace SelvaRa.Services.Database
{
	public class DsAuditTrail
	{
		public static AppAudit Create(DsAuditEvent auditEvent, User signer = null, string details = null,
			object oldValue = null, object newValue = null, string comments = null, DateTimeOffset? timestamp = null)
		{
			var audit = new AppAudit()
			{
				AppTypeId = 3,
				ActionId = (int)auditEvent,
			};
			// With no signer, FullName stays null rather than throwing.
			audit.FullName = signer?.FullName;
			// Without a timestamp, the current local time is used.
			audit.Timestamp = timestamp ?? DateTimeOffset.Now;
			// Old and new values are stored as their ToString text, and a null value stays null.
			audit.OldValue = oldValue?.ToString();
			audit.NewValue = newValue?.ToString();
			audit.Details = details;
			audit.Comments = comments;

			return audit;
		}

		public static bool Add(DsAuditEvent auditEvent, User signer = null, string details = null, 
			object oldValue = null, object newValue = null, string comments = null, DateTimeOffset? timestamp = null)
		{
			var audit = Create(auditEvent, signer, details, oldValue, newValue, comments, timestamp);

			// The save result is returned as is, and the built record is not exposed to callers of
			// Add.
			return AuditDataService.SaveAppAudit(audit);
		}
	}
}
