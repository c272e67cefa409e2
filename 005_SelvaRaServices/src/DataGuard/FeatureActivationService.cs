/*
 * Applies a signed activation file to the system configuration, after a permission check,
 * signature and format verification, and a downgrade check against the stored key.
 * SetActivationKey drives the process: it asks ActivationKeyService for a verdict and maps
 * failures to audit events and user messages. On success it runs CheckForDowngrade and then
 * ApplyActivations. When DataGuard is newly switched on, ApplyActivations first prompts for an
 * administrator. It then rechecks for a downgrade, and stores the key, audit rows and new user in
 * one database transaction. The current user switches to the new administrator only after that
 * transaction commits.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text;
using SelvaRa.Localization;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataAccess;

namespace SelvaRa.Services.DataGuard
{
    /// <summary>
    ///     Service for activating advance SelvaRa features.
    /// </summary>
    public class FeatureActivationService
    {
        /// <summary>
        ///     Activates features by verifying and applying a signed activation data file.
        /// </summary>
        /// <param name="filePath">File path to the activations signed data file.</param>
        /// <param name="activations">Will contain the contents of the activation file if succesful; otherwise null.</param>
        /// <returns><see cref="ActivationResult" /> representing success or failure.</returns>
        public static ActivationResult SetActivationKey(string filePath, out Activations activations)
        {
            // The permission check comes first, so an unauthorised caller gets no file access and
            // no audit entry.
            activations = null;
            var fileData = (string)null;
            if (!ActiveSettings.Instance.HasPermission(Permission.ActivateFeatures))
            {
                return new ActivationResult(false, DsResources.Activations_MissingPermission);
            }

            // The file is read only after the pre-filter passes, so fileData stays null whenever
            // the result is not Success.
            var result = ActivationKeyService.IsPossibleActivationFile(filePath)
                ? ActivationKeyService.VerifyAndParseActivations(fileData = File.ReadAllText(filePath, Encoding.UTF8), out activations)
                : ActivationKeyService.VerifyAndParseResult.Invalid;

            ActivationResult ret;
            switch (result)
            {
                case ActivationKeyService.VerifyAndParseResult.Success:
                    using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        // The first SystemConfig row holds the currently stored activation. The
                        // new file is applied only if it does not downgrade that activation.
                        ret = CheckForDowngrade(context.SystemConfigs.FirstOrDefault(), activations);
                        if (ret.Success == true)
                            ret = ApplyActivations(fileData, activations);
                    }

                    break;
                case ActivationKeyService.VerifyAndParseResult.UnsupportedVersion:
                    DsAuditTrail.Add(DsAuditEvent.OlderActivation, ActiveSettings.Instance.CurrentUser);
                    ret = new ActivationResult(false, DsResources.Activation_ErrorOlderFormat);
                    break;
                case ActivationKeyService.VerifyAndParseResult.NewerVersion:
                    DsAuditTrail.Add(DsAuditEvent.NewerActivation, ActiveSettings.Instance.CurrentUser);
                    ret = new ActivationResult(false, DsResources.Activation_ErrorNewerFormat);
                    break;
                case ActivationKeyService.VerifyAndParseResult.WrongServerType:
                    DsAuditTrail.Add(DsAuditEvent.InvalidActivation, ActiveSettings.Instance.CurrentUser);
                    ret = new ActivationResult(false, DsResources.Activation_ErrorWrongServerType);
                    break;
                // Invalid, and any result value without its own case, are audited as invalid
                // activations.
                default:
                    DsAuditTrail.Add(DsAuditEvent.InvalidActivation, ActiveSettings.Instance.CurrentUser);
                    ret = new ActivationResult(false, DsResources.Activation_ErrorInvalidKey);
                    break;
            }

            return ret;
        }

        /// <summary>
        ///     Prevents applying an activation that is older than the one already applied.
        /// </summary>
        private static ActivationResult CheckForDowngrade(SystemConfig config, Activations newActivations)
        {
            // Defaults to success, so an empty stored key, or one that no longer verifies or
            // parses, allows any new activation.
            var ret = ActivationResult.Successful;
            var existingFileData = config.ActivationKey;
            var result = ActivationKeyService.VerifyAndParseActivations(existingFileData, out var existingActivations);
            if (!string.IsNullOrEmpty(existingFileData) && result == ActivationKeyService.VerifyAndParseResult.Success)
            {
                var changes = new List<string>();
                // The checks are ordered. A different customer or an older creation date rejects
                // the key on its own. The finer checks run only when both of those pass, and their
                // messages accumulate.
                if (newActivations.Customer != existingActivations.Customer)
                {
                    changes.Add(DsResources.Activation_CustomerMismatch);
                }
                else if (newActivations.CreationDate < existingActivations.CreationDate)
                {
                    changes.Add(DsResources.Activation_OlderKey);
                }
                else
                {
                    if (newActivations.ServerType != existingActivations.ServerType)
                        changes.Add(DsResources.Activation_ServerTypeChanged);
                    if (newActivations.Analyzers < existingActivations.Analyzers)
                        changes.Add(DsResources.Activation_FewerAnalyzers);
                    // Every existing feature must still be present. For example, an existing {A,
                    // B} and a new {A} adds the missing-features message, while a new {A, B, C}
                    // passes.
                    if (!existingActivations.Features.All(p => newActivations.Features.Contains(p)))
                        changes.Add(DsResources.Activation_MissingFeatures);
                }

                if (changes.Any())
                {
                    // All reasons are joined with newlines into a single failure message. The
                    // error log and the audit entry both record the old and new activations as
                    // strings.
                    ret = new ActivationResult(false, string.Join("\n", changes));
                    var oldActivation = StringFormat.ToString(existingActivations);
                    var newActivation = StringFormat.ToString(newActivations);
                    Log.Error("Attempted to activate downgraded activation key." +
                        "\nOld: " + oldActivation +
                        "\nNew: " + newActivation);
                    DsAuditTrail.Add(DsAuditEvent.CantDowngradeActivation, ActiveSettings.Instance.CurrentUser, oldValue: oldActivation, newValue: newActivation);
                }
            }

            return ret;
        }

        private static ActivationResult ApplyActivations(string activationFileData, Activations activations)
        {
            var oldActivations = ActiveSettings.Instance.Activations;
            // DataGuard counts as newly activated when the new key includes it and the in-memory
            // activations are null or lack it.
            var activatingDataGuard = activations.Features.Contains(SoftwareFeature.DataGuard) &&
                oldActivations?.Features.Contains(SoftwareFeature.DataGuard) != true;
            // Prompt the user for a new DataGuard administrator user.
            User newAdmin = null;
            // The administrator prompt runs before any database work, so cancelling leaves nothing
            // to roll back.
            if (activatingDataGuard && ActivateDataGuard(activations, out newAdmin) != true)
            {
                Log.Info("Activation canceled by user.");
                DsAuditTrail.Add(DsAuditEvent.CanceledActivation, ActiveSettings.Instance.CurrentUser);
                return ActivationResult.Canceled;
            }

            using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var config = context.SystemConfigs.FirstOrDefault();
                    // The stored key is checked again inside the transaction. This compares the
                    // new key with the row as read in this context, not the one read earlier in
                    // SetActivationKey.
                    if (ActivationKeyService.VerifyAndParseActivations(config.ActivationKey, out var existingActivations) ==
                        ActivationKeyService.VerifyAndParseResult.Success)
                    {
                        var ret = CheckForDowngrade(config, activations);
                        // This early return and the user-save failure below both leave the method
                        // before Commit, so the configuration changes in this transaction are not
                        // committed.
                        if (ret.Success != true)
                            return ret;
                    }
                    // Server time is used for the activation date rather than the local clock.
                    config.ActivationDate = ConfigDataService.FetchServerTime();
                    config.ActivationKey = activationFileData;

                    // Audit trail entry
                    var oldActivation = StringFormat.ToString(oldActivations);
                    var newActivation = StringFormat.ToString(activations);
                    var audit = DsAuditTrail.Create(DsAuditEvent.ActivationChanged, ActiveSettings.Instance.CurrentUser, oldValue: oldActivation, newValue: newActivation);
                    context.AppAudits.Add(audit);

                    // The configuration and audit row are saved before the user, so SaveUser runs
                    // against the same context and transaction.
                    context.SaveChanges();

                    if (newAdmin != null && UserDataService.SaveUser(context, out _, newAdmin, null) == false)
                    {
                        AppErrorDataService.LogAddOrUpdateError("User");
                        Log.Error("Failed to save the user while activating DataGuard.");
                        return new ActivationResult(false, DsResources.Activation_SaveUserError);
                    }
                    
                    if (activatingDataGuard)
                    {
                        // Audit trail entry
                        var auditDetails = DsResources.AuditDetails_AuthenticationMode + " " + ((AuthenticationMode)config.AuthenticationMode).GetName();
                        // This audit entry passes no user and records the configured
                        // authentication mode as its details.
                        var activatedAudit = DsAuditTrail.Create(DsAuditEvent.ActivateFeatureDataGuard, null, auditDetails);

                        context.AppAudits.Add(activatedAudit);
                        context.SaveChanges();
                    }

                    transaction.Commit();

                    // Switching the current user happens after Commit, so the session moves to the
                    // new administrator only once the data is saved.
                    if (newAdmin != null)
                        ActiveSettings.Instance.SetCurrentUser(newAdmin.UserId);
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    AppErrorDataService.LogAddOrUpdateError("Activations");
                    Log.Error("An error occurred while applying the activation.", ex);
                    return new ActivationResult(false, DsResources.Activation_SaveError);
                }
            }

            return ActivationResult.Successful;
        }

        /// <summary>
        /// Shows the user-edit dialog for a blank User. Any result other than true, whether false
        /// or null, clears newAdmin. The nullable result is returned so the caller can treat both
        /// as a cancel.
        /// </summary>
        private static bool? ActivateDataGuard(Activations activations, out User newAdmin)
        {
            newAdmin = new User();
            var result = DialogEventBus.EditUser(null, newAdmin);
            if (result != true)
            {
                newAdmin = null;
            }

            return result;
        }
    }
}
