using System;
using System.Data.Entity.Infrastructure;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.Database;

namespace SelvaRa.Services.DataGuard.Audit
{
    /// <summary>
    /// An audit factory for managing DataGuard settings.
    /// </summary>
    /// <seealso cref="SelvaRa.Services.DsAuditFactory{SelvaRa.Objects.Data.DataGuardConfig}" />
    public class DataGuardSettingsAuditFactory : DsAuditFactory<DataGuardConfig>
    {
        /// <summary>
        /// Gets the edits to perform on the add instruction when resetting to the default config.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="signer">The signer.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns>An audit to add the new instruction.</returns>
        /// <remarks>
        /// Designed to set the add to add the default config to audit DataGuard config resets.
        /// </remarks>
        protected override AppAudit GetAddAudit(DbEntityEntry<DataGuardConfig> entry, User signer,
            string comments, DateTimeOffset? timestamp)
        {
            // We want to change the new value to the default one. DataGuard Settings is a special case where
            // we do not really add a new one, but rather reset it.
            entry.OriginalValues.SetValues(ConfigDataService.GetDefaultDataGuardConfig());
            // Only the first edit audit is returned; if the base produces none, this yields null.
            // The original values were just overwritten with the defaults, so any audit that is
            // returned describes the change from the default config to the entity's values, not
            // from what was stored before.
            return GetEditAudits(entry, signer, comments, timestamp).FirstOrDefault();
        }

        #region Add Details

        /// <summary>
        /// Gets the add details which is will be appended to the add audit event.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>Any additional details which should be appended to the audit event.</returns>
        protected override AddDetails GetAddDetails(DataGuardConfig entity)
        {
            // Adding settings is treated as a reset and routed through GetAddAudit to the edit
            // path, so this method is not expected to be reached; calling it throws.
            throw new NotImplementedException();
        }

        #endregion

        #region Delete Details

        /// <summary>
        /// Gets the delete details which will be appended to the delete audit event.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>Any additional details which should be appended to the audit event.</returns>
        /// <exception cref="NotImplementedException"></exception>
        protected override string GetDeleteDetails(DataGuardConfig entity)
        {
            // DataGuard settings cannot be deleted, so there are no delete details to supply, and
            // GetDeleteEvent also throws.
            throw new NotImplementedException();
        }

        #endregion

        #region Edit Details

        /// <summary>
        /// Gets the edit details which will be appended to the edit audit event.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>Any additional details about the edit which should be appended to the audit event.</returns>
        protected override EditDetails GetEditDetails(DataGuardConfig entity)
        {
            // No free-text details are attached; passing true keeps the per-property changes
            // visible, so the audit consists of the labelled entries built by
            // GetEditPropertyDetails.
            return new EditDetails(null, true);
        }

        /// <summary>
        /// Gets the edit property details.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>Any additional details to display for an edit on a particular property of the entity.</returns>
        /// <remarks>This method is used on a per property basis so it cannot know about the whole entity.</remarks>
        protected override EditPropertyDetails GetEditPropertyDetails(DataGuardConfig entity, string propertyName,
            object oldValue, object newValue)
        {

            // Stays null for any property without a case below, so unlisted properties get no
            // labelled details. A new setting that should appear with its own label in the audit
            // needs a case here.
            EditPropertyDetails ret = null;
            // Matching uses nameof, so renaming a DataGuardConfig property keeps the case in step;
            // the resource label, however, has to be checked by hand.
            switch (propertyName)
            {
                case nameof(DataGuardConfig.PasswordExpirationEnabled):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_PasswordExpirationEnabled, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordExpirationDays):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_PasswordExpirationDays, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordLockoutEnabled):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_PasswordLockoutEnabled, oldValue, newValue);
                    break;
                // The property is named for failures while its label reads as lockout attempts;
                // the label is what appears in the audit.
                case nameof(DataGuardConfig.PasswordMaxFailures):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_PasswordLockoutAttempts, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.UserNameMinLength):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_UsernameMinLength, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.UserNameMaxLength):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_UsernameMaxLength, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordMinLength):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_PasswordMinLength, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordMaxLength):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_PasswordMaxLength, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordMinUpperCase):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_RequiredUpperCase, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordMinLowerCase):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_RequiredLowerCase, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordMinNumeric):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_RequiredNumeric, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordMinSpecial):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_RequiredSpecial, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.PasswordUniqueEntries):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_RequiredUniquePasswords, oldValue,
                        newValue);
                    break;
                // The label refers to preserving the last username, whatever the property name
                // says.
                case nameof(DataGuardConfig.ReuseLastDataGuardID):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_PreserveLastUsername, oldValue,
                        newValue);
                    break;
                // The tab timeout properties are labelled as the idle timeout in the audit.
                case nameof(DataGuardConfig.DataGuardTabTimeoutEnabled):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_IdleTimeoutEnabled, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.DataGuardTabTimeout):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_IdleTimeoutInterval, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.IsCommentRequired):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_CommentRequired, oldValue,
                        newValue);
                    break;
                case nameof(DataGuardConfig.RequiredReviewSignatures):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_RequiredReviewSignatures, oldValue, newValue);
                    break;
                case nameof(DataGuardConfig.RequiredApproveSignatures):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_RequiredApproveSignatures, oldValue, newValue);
                    break;
                // Values are passed through unchanged, whatever their type; how they are displayed
                // is left to EditPropertyDetails.
                case nameof(DataGuardConfig.SignatureReasons):
                    ret = new EditPropertyDetails(
                        DsResources.Audit_SignatureReasons, oldValue, newValue);
                    break;
            }
            return ret;
        }

        #endregion

        #region Event types

        /// <summary>
        /// Gets the add event.
        /// </summary>
        /// <returns>The audit event used when performing an add operation.</returns>
        protected override DsAuditEvent GetAddEvent()
        {
            // Not possible to add a new entry.
            throw new InvalidOperationException("Cannot add DataGuard settings.");
        }

        /// <summary>
        /// Gets the edit event.
        /// </summary>
        /// <returns>The audit event used when performing an edit operation.</returns>
        protected override DsAuditEvent GetEditEvent()
        {
            // Every settings change, including a reset to defaults, is recorded under this single
            // event.
            return DsAuditEvent.EditDataGuardSettings;
        }

        /// <summary>
        /// Gets the delete event.
        /// </summary>
        /// <returns>The audit event used when performing an delete operation.</returns>
        protected override DsAuditEvent GetDeleteEvent()
        {
            // Not possible to delete it.
            throw new InvalidOperationException("Cannot delete DataGuard settings.");
        }

        #endregion

    }
}
